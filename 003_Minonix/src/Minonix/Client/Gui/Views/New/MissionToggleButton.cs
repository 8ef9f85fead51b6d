/*
 * Mission entry built on a tk2d toggle button. Init stores the mission and shows its energy cost.
 * It displays either the unlocked or the locked visual and points both name labels at the same
 * localization key. It enables the button's UI item only when the mission is unlocked.
 * CenterPosition and ToggleButton expose inspector references to callers.
 */
using Minonix.Common.Models;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.New
{
    internal class MissionToggleButton : MonoBehaviour
    {
        [SerializeField]
        private tk2dUIToggleButton _toggleButton;
        [SerializeField]
        private GameObject _unlockedState;
        [SerializeField]
        private GameObject _lockedStateState;
        [SerializeField]
        private LocalizedText _unlockedNameText;
        [SerializeField]
        private LocalizedText _lockedNameText;
        [SerializeField]
        private Text _energyCostText;
        [SerializeField]
        private Transform _centerPosition;

        public Transform CenterPosition { get { return _centerPosition; } }
        public tk2dUIToggleButton ToggleButton { get { return _toggleButton; } }
        public Mission Mission { get; private set; }

        public void Init(Mission mission, bool isUnlocked)
        {
            Mission = mission;
            _energyCostText.text = mission.EnergyCost.ToString();
            _unlockedState.SetActive(isUnlocked);
            _lockedStateState.SetActive(!isUnlocked);
            // Both labels get the key mission_<Id> (for example, mission 3 gives mission_3), so
            // the name reads the same in either state.
            _lockedNameText.UpdateValue("mission_" + mission.Id);
            _unlockedNameText.UpdateValue("mission_" + mission.Id);
            _toggleButton.uiItem.enabled = isUnlocked;
        }
    }
}
