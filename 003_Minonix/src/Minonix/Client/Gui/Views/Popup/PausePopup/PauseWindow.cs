/*
 * Battle pause popup with sound and music toggles, a continue button and a return-to-map button.
 * When opened without a value object, it sets Time.timeScale to 0, and continuing by button or
 * Android back tells the battle view to leave pause. With a value object, both of those steps are
 * skipped. Button and toggle handlers are attached in AppearComplete and detached in OnDisable,
 * and each button handler also detaches itself on its first click.
 */
using Minonix.Client.Battle;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using static Minonix.Client.Sounds.SoundController;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.PausePopup
{
    public class PauseWindow : BasePopup
    {
        [SerializeField] private tk2dUIToggleButton _soundsToggleButton;
        [SerializeField] private tk2dUIToggleButton _musicToggleButton;
        [SerializeField] private tk2dUIItem _returnOnMapButton;
        [SerializeField] private tk2dUIItem _continueButton;

        /// <summary>
        /// Set by the continue button and by Android back so that Hide plays the hide animation;
        /// any other close deactivates at once. Hide resets it to false.
        /// </summary>
        private bool _isContinue;

        [UsedImplicitly]
        [Inject]
        public IViewManager ViewManager { get; set; }

        public PauseWindow()
        {
        }

        public override void AppearComplete()
        {
            base.AppearComplete();

            if (ValueObject == null)
            {
                Time.timeScale = 0;
            }

            _soundsToggleButton.OnToggle += SoundsToggleButtonHandler;
            _musicToggleButton.OnToggle += MusicToggleButtonHandler;
            _returnOnMapButton.OnClick += OnBackToMapClickHandler;
            _continueButton.OnClick += ContinueButtonOnClick;
        }

        public override void Hide()
        {
            if (_isContinue)
            {
                StartCoroutine(AnimateWindowHide());
            }
            else
            {
                Deactivate();
            }

            _isContinue = false;
        }

        /// <summary>
        /// Syncs both toggles with the current audio state every time the window is enabled.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            _soundsToggleButton.IsOn = AudioManager.SfxState;
            _musicToggleButton.IsOn = AudioManager.MusicState;
        }

        private void OnBackToMapClickHandler()
        {
            _returnOnMapButton.OnClick -= OnBackToMapClickHandler;
            // The quit popup is added before this window closes. This path does not set
            // _isContinue, so Hide deactivates without animation.
            ViewManager.AddView(GuiView.QuitBattlePopup.ToString());
            Close();
        }

        private void ContinueButtonOnClick()
        {
            _continueButton.OnClick -= ContinueButtonOnClick;
            // Set before Close, so a Hide run during the close sees it and animates.
            _isContinue = true;
            Close();

            if (ValueObject == null)
            {
                BattleGame.Instance.View.SetPause(false);
            } 
        }

        private void MusicToggleButtonHandler(tk2dUIToggleButton obj)
        {
            AudioManager.MusicState = obj.IsOn;
        }

        private void SoundsToggleButtonHandler(tk2dUIToggleButton obj)
        {
            AudioManager.SfxState = obj.IsOn;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _soundsToggleButton.OnToggle -= SoundsToggleButtonHandler;
            _musicToggleButton.OnToggle -= MusicToggleButtonHandler;
            _continueButton.OnClick -= ContinueButtonOnClick;
            _returnOnMapButton.OnClick -= OnBackToMapClickHandler;
        }

        protected override void EventControllerOnAndroidBackClick(bool flag)
        {
            // Marks the close as a continue before the base back handling runs, matching the
            // continue button.
            _isContinue = true;

            base.EventControllerOnAndroidBackClick(flag);

            if (ValueObject == null)
            {
                BattleGame.Instance.View.SetPause(false);
            }  
        }
    }
}
