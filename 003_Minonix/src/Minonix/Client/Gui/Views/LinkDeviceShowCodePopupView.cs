/*
 * Displays a link code and counts down its lifetime each frame. OnEnable resets the countdown to
 * CodeLifetime seconds. Update subtracts frame time and rewrites the timer text. When the
 * countdown reaches zero, it writes a localized expiry message once (or the key, if the lookup is
 * empty) and then stops. Back reopens the choose-type popup.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views
{
    internal class LinkDeviceShowCodePopupView : BaseLinkDevicePopup
    {
        private const string CodeExpiredMsgKey = "linkDeviceShowCodePopup_expired_msg";

        /// <summary>
        /// Lifetime in seconds. Update also divides by this value to split minutes from seconds,
        /// which matches a real minute because it equals 60.
        /// </summary>
        public const int CodeLifetime = 60;
        [SerializeField]
        private Text _codeText;
        [SerializeField]
        private Text _codeLifetimeCountdownTimerText;

        private float _timeLeft;

        public void Show(string code)
        {
            _codeText.text = code;
            Initialize();
        }

        protected override void OnBack()
        {
            base.OnBack();
            
            Popups.LinkDeviceChooseTypePopup.Show();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            _timeLeft = CodeLifetime;
        }

        private void Update()
        {
            // Once expired, nothing more happens until OnEnable resets the time.
            if (_timeLeft <= 0) return;

            _timeLeft -= Time.deltaTime;

            if (_timeLeft <= 0)
            {
                var messsage = LanguageManager.Instance.GetTextValue(CodeExpiredMsgKey);
                _codeLifetimeCountdownTimerText.text = !string.IsNullOrEmpty(messsage) ? messsage : CodeExpiredMsgKey;
            }
            else
            {
                // Rounding up keeps the display from showing 0s while time remains. For example,
                // 59.2 seconds left gives 60, shown as "1m 0s"; 45.5 gives 46, shown as "46s"; 0.3
                // gives "1s".
                int secondsLeft = (int) Mathf.Ceil(_timeLeft);
                int minutes = secondsLeft / CodeLifetime;
                int seconds = secondsLeft % CodeLifetime;
                var minStr = minutes > 0 ? minutes + "m " : string.Empty;
                _codeLifetimeCountdownTimerText.text = string.Format("{0}{1}s", minStr, seconds);
            }
        }
    }
}
