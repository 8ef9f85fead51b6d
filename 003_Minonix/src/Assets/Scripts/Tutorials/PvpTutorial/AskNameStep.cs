/*
 * Makes the player enter a name when the stored name is empty, and finishes when the name popup
 * closes. Run completes at once if a name exists. Otherwise it uses the AskNamePopup that is
 * already open, or waits for one to be added, then focuses its input and listens for finished
 * input and closing. A finished input highlights the confirm button only when that button is
 * enabled; otherwise focus returns to the field. The close button is switched off once the popup
 * has appeared.
 */
using System;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.AskNamePopup;
using Minonix.Client.Core;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Tutorials.PvpTutorial
{
    public class AskNameStep : BaseTutorialStep
    {
        [UsedImplicitly] [Inject] public IViewManager ViewManager { get; set; }
        [UsedImplicitly] [Inject] public IApp App { get; set; }

        private AskNamePopup _askNamePopup;

        public override void Run(Action action = null)
        {
            // A null or empty name both count as missing.
            if (string.IsNullOrEmpty(App.UserInfo.Name.Value))
            {
                _askNamePopup = (AskNamePopup) ViewManager.GetView("AskNamePopup");
                if (_askNamePopup == null)
                {
                    ViewManager.OnAddView += ViewManagerOnAddView;
                }
                else
                {
                    _askNamePopup.OnAppearViewComplete += AskNamePopupOnAppearViewComplete;
                    // Init needs _askNamePopup to be set, so it runs only after the popup has been
                    // found.
                    Init(); 
                }
            }
            else
            {
                RaiseCompletedEvent();
            }
        }

        /// <summary>
        /// Other views added meanwhile are ignored; the handler stays attached until the name popup
        /// is added.
        /// </summary>
        private void ViewManagerOnAddView(string viewName, IValueObject valueObject, ViewLayer arg3)
        {
            if (viewName == "AskNamePopup")
            {
                ViewManager.OnAddView -= ViewManagerOnAddView;
                _askNamePopup = (AskNamePopup) ViewManager.GetView("AskNamePopup");
                _askNamePopup.OnAppearViewComplete += AskNamePopupOnAppearViewComplete;
                Init();
            }
        }

        private void AskNamePopupOnAppearViewComplete()
        {
            _askNamePopup.OnAppearViewComplete -= AskNamePopupOnAppearViewComplete;
            // With the close button's component disabled, the popup has to be closed some other
            // way, which is what AskNamePopupOnCloseView waits for.
            _askNamePopup.CloseButton.enabled = false;
        }

        private void Init()
        {
            _askNamePopup.InputField.SetFocus();
            _askNamePopup.InputField.OnFinishInput += OnFinishInput;
            _askNamePopup.OnCloseView += AskNamePopupOnCloseView;
        }

        private void OnFinishInput(string s)
        {
            _askNamePopup.InputField.OnFinishInput -= OnFinishInput;
            // The confirm button's enabled state decides the branch: if it is disabled, the input
            // handler is re-added, so the player can finish input again and again until it is
            // enabled.
            if (!_askNamePopup.ConfirmButton.UiItem.enabled)
            {
                _askNamePopup.InputField.SetFocus();
                _askNamePopup.InputField.OnFinishInput += OnFinishInput;
            }
            else
            {
                TutorialBackground.AddArrow(_askNamePopup.ConfirmButton.transform.position);
                TutorialBackground.AddObjToTop(new[] {_askNamePopup.ConfirmButton.transform});
                // The highlight is never shown for input finished while confirm is disabled.
                TutorialBackground.Show();
            }
        }

        private void AskNamePopupOnCloseView(AbstractView abstractView)
        {
            _askNamePopup.OnCloseView -= AskNamePopupOnCloseView;
            TutorialBackground.Hide();
            // Closing the popup, however it happens, ends the step; the background is hidden
            // first.
            RaiseCompletedEvent();
        }
    }
}
