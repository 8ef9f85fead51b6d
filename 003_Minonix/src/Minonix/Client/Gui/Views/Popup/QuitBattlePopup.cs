/*
 * A battle pause popup with quit and continue buttons. When it has no ValueObject, finishing the
 * appear sets timeScale to 0 and Close sets it back to 1. After the hide, a quit click sends the
 * battle view back to the map, and any other close unpauses the battle. With a ValueObject set,
 * neither the time scale nor the battle view is touched. Button handlers are attached only when
 * the appear completes, and each one detaches itself on click so a second click on the same button
 * does nothing.
 */
using Minonix.Client.Battle;
using Minonix.Client.Gui.Services;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup
{
    public class QuitBattlePopup : BasePopup
    {
        [SerializeField]
        private tk2dUIItem _quitButton;

        [SerializeField]
        private tk2dUIItem _cancelButton;

        /// <summary>
        /// Set by the quit button and read in HideComplete to choose between leaving to the map and
        /// resuming. It is reset there and on the Android back button, so back always counts as
        /// continue.
        /// </summary>
        private bool _clickQuit;

        protected override void OnDisable()
        {
            base.OnDisable();
            _cancelButton.OnClick -= ContinueButtonOnClick;
            _quitButton.OnClick -= OnBackToMapClickHandler;
        }

        private void OnBackToMapClickHandler()
        {
            _quitButton.OnClick -= OnBackToMapClickHandler;
            _clickQuit = true;
            Close();
        }

        private void ContinueButtonOnClick()
        {
            _cancelButton.OnClick -= ContinueButtonOnClick;
            Close();
        }

        public override void Close()
        {
            if (ValueObject == null)
            {
                Time.timeScale = 1;
            }

            base.Close();
        }

        protected override void InitStartPosition()
        {
        }

        /// <summary>
        /// No animation runs here: the current position is recorded as the start and the appear
        /// completes at once, which is where the buttons get hooked.
        /// </summary>
        public override void Appear()
        {
            ViewStartPosition = ViewTransform.position;
            AppearComplete();
        }

        public override void AppearComplete()
        {
            base.AppearComplete();
            if (ValueObject == null)
            {
                Time.timeScale = 0;
            }

            _quitButton.OnClick += OnBackToMapClickHandler;
            _cancelButton.OnClick += ContinueButtonOnClick;
        }

        public override void HideComplete()
        {
            base.HideComplete();

            if (ValueObject != null)
            {
                return;
            }

            if (_clickQuit)
            {
                BattleGame.Instance.View.OnBackToMapClickHandler();
            }
            else
            {
                BattleGame.Instance.View.SetPause(false);
            }

            _clickQuit = false;
        }

        public override void Hide()
        {
            StartCoroutine(AnimateWindowHide());
        }

        protected override void EventControllerOnAndroidBackClick(bool flag)
        {
            _clickQuit = false;
            base.EventControllerOnAndroidBackClick(flag);
        }

    }
}
