/*
 * Lets the player pick a server environment with toggles and then continue online. Each toggle's
 * array index maps to an environment type. Selecting a toggle switches the AppManager environment
 * and saves the type name in PlayerPrefs, and Start restores the saved choice. The online button
 * hides this selector and has SceneLoader load the map and show itself.
 */
using System;
using System.Linq;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network;
using Minonix.Client.Network.Environment;
using Minonix.Client.Scene;
using UnityEngine;
using UnityEngine.UI;

public class SelectMode : MonoBehaviour
{
	private const string Environment = "LastEnvironment";

	[SerializeField] private Button _onlineModeButton;
	[SerializeField] private ToggleGroup _toggleGroup;
	[SerializeField] private Toggle[] _toggles;

	private System.Collections.Generic.Dictionary<int, Type> _environmentMap;

	private void Awake()
	{
		// Add new environments here
		_environmentMap = new System.Collections.Generic.Dictionary<int, Type>
		{
			{0, typeof (DesignEnvironment)},
			{1, typeof (DevEnvironment)},
			{2, typeof (QaEnvironment)},
			{3, typeof (LiveEnvironment)}
		};

		foreach (var toggle in _toggles)
		{
			toggle.onValueChanged.AddListener(ToggleStateChangeHandler);
		}
	}

	private void Start()
	{
		_onlineModeButton.onClick.AddListener(OnlineModeButtonHandler);

		var lastEnvironmentId = PlayerPrefs.GetString(Environment, typeof(DesignEnvironment).ToString());
		// First throws if the saved name matches none of the mapped types.
		var map = _environmentMap.First(pair => pair.Value.ToString().Equals(lastEnvironmentId));

		_toggleGroup.SetAllTogglesOff();
		// Turning this toggle on raises onValueChanged, which Awake has already subscribed to, so
		// the restored environment is switched to and saved again.
		_toggles[map.Key].isOn = true;
	}

	private void OnDestroy()
	{
		_onlineModeButton.onClick.RemoveListener(OnlineModeButtonHandler);

		foreach (var toggle in _toggles)
		{
			toggle.onValueChanged.RemoveListener(ToggleStateChangeHandler);
		}
	}

	private void OnlineModeButtonHandler()
	{
		gameObject.SetActive(false);

		MonoSingleton<SceneLoader>.Instance.LoadMap();
		MonoSingleton<SceneLoader>.Instance.Show();
	}

	private void ToggleStateChangeHandler(bool isOn)
	{
		if (!isOn)
			return;

		// The listener receives only the new value, so the sender is found as the group's active
		// toggle and then located in the array.
		var activeToggle = _toggleGroup.ActiveToggles().First();
		var index = Array.FindIndex(_toggles, toggle => toggle == activeToggle);

		var newEnvironmentType = _environmentMap[index];
		MonoSingleton<global::Minonix.Client.Network.AppManager>.Instance.SwitchEnvironment(newEnvironmentType);

		PlayerPrefs.SetString(Environment, newEnvironmentType.ToString());
		PlayerPrefs.Save();
	}
}
