/*
 * Keeps a UI Toggle, App.Instance.IsDebug and the saved DebugModeState preference in step. Start
 * restores the saved state, where any positive value means on and a missing key means off, and
 * every later change is saved at once.
 */
using Minonix.Client.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui
{
    [RequireComponent(typeof(Toggle))]
    internal class DebugModeToggle : MonoBehaviour
    {
        private Toggle _toggle;

        #region Lifecycle

        public void Start()
        {
            _toggle = GetComponent<Toggle>();

            bool state = PlayerPrefs.GetInt("DebugModeState", 0) > 0;
            _toggle.isOn = state;

            App.Instance.IsDebug = state;
            // The listener is added only after isOn is set, so restoring the state does not write
            // the preference back.
            _toggle.onValueChanged.AddListener(ToggleValueChangedHandler);
        }

        public void OnDestroy()
        {
            _toggle.onValueChanged.RemoveListener(ToggleValueChangedHandler);
        }

        #endregion

        #region Private functions

        private void ToggleValueChangedHandler(bool state)
        {
            App.Instance.IsDebug = state;
            PlayerPrefs.SetInt("DebugModeState", _toggle.isOn ? 1 : 0);
            PlayerPrefs.Save();
        }

        #endregion
    }
}
