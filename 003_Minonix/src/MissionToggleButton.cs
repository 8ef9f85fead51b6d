/*
 * Mission entry for a Unity UI Toggle, reused by a scroll view. Init clears the toggle's listeners
 * first. For a null mission, it disables and hides the entry. Otherwise it shows the entry, sets
 * interactability from isUnlocked, swaps the button sprite, and fills the name and energy cost.
 * The unlocked sprite is whatever the image held at Awake, so Awake must run before Init.
 */
using Minonix.Common.Models;
using Minonix.Common.Types;
using System;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0649

[RequireComponent(typeof(Toggle))]
public class MissionToggleButton : MonoBehaviour {
    [SerializeField]
    private Text _nameText;

    [SerializeField]
    private Text _energyCostText;

    [SerializeField]
    private Image _buttonImage;

    [SerializeField]
    private Sprite _lockedSprite;

    private Sprite _unlockedSprite;

    public bool IsUnlocked { get; private set; }

    private void Awake()
    {
        _unlockedSprite = _buttonImage.sprite;
    }

    // It's necessary to remove all listeners because component is reused in ScrollView
    private void OnDestroy()
    {
        GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
    }

    public void Init(Mission mission, bool isUnlocked = false, Action<int> onSelectCallback = null)
    {
        IsUnlocked = isUnlocked;

        var toggle = GetComponent<Toggle>();
        // Cleared on every Init so a reused entry does not keep calling back with the previous
        // mission's id.
        toggle.onValueChanged.RemoveAllListeners();

        if (mission == null)
        {
            toggle.interactable = false;
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        toggle.interactable = isUnlocked;
        // Only a change to on calls back, passing the mission id; turning the toggle off is
        // ignored, as is a null callback.
        toggle.onValueChanged.AddListener(b =>
        {
            if (b && onSelectCallback != null)
            {
                onSelectCallback(mission.Id);
            }
        });

        _buttonImage.sprite = isUnlocked ? _unlockedSprite : _lockedSprite;
        _nameText.text = mission.Name;
        _energyCostText.text = mission.EnergyCost.ToString();
    }
}
