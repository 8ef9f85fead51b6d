/*
 * Mirrors the required Toggle's isOn onto two object groups, activating the on-state objects and
 * deactivating the off-state objects, or the reverse. Awake applies this once, and SetState
 * reapplies it from the toggle's current value.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleHelper : MonoBehaviour
{
	[SerializeField]
	private GameObject[] _onStateGameObjects;

	[SerializeField]
	private GameObject[] _offStateGameObjects;

	private Toggle _toggle;

	private void Awake()
	{
		_toggle = GetComponent<Toggle>();
		UpdateState();
	}

	private void UpdateState()
	{
		var toggleIsOn = _toggle.isOn;
		foreach (var onStateGameObject in _onStateGameObjects)
		{
			onStateGameObject.SetActive(toggleIsOn);
		}

		foreach (var offStateGameObject in _offStateGameObjects)
		{
			offStateGameObject.SetActive(!toggleIsOn);
		}
	}

	public void SetState(bool isOn)
	{
		UpdateState();
	}
}
