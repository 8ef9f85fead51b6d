/*
 * Same back-navigation wiring as the uGUI mediator, but for the tk2d button view. The view's click
 * signal calls INavigationService.GoBack, and the listener added in OnRegister is removed in
 * OnRemove.
 */
using Minonix.Client.Gui.Services;
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views
{
    public class GoBackButtonTk2dMediator : Mediator
    {
        #region Injected Properties

        [Inject]
        public GoBackButtonTk2dView View { get; set; }

        [Inject]
        public INavigationService NavigationService { get; set; }

        #endregion

        #region Overrides

        public override void OnRegister()
        {
            base.OnRegister();

            // Every click dispatch leads to exactly one GoBack call while the mediator is
            // registered.
            View.ButtonClickedSignal.AddListener(ClickHandler);
        }

        public override void OnRemove()
        {
            // Unsubscribed before base removal, so no click can arrive during teardown.
            View.ButtonClickedSignal.RemoveListener(ClickHandler);

            base.OnRemove();
        }

        #endregion

        #region Private Methods

        private void ClickHandler()
        {
            NavigationService.GoBack();
        }

        #endregion
    }
}
