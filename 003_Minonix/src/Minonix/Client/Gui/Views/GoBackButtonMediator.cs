/*
 * Connects a uGUI back button to navigation. On register it listens to the view's click signal,
 * and each click calls INavigationService.GoBack. The listener is removed in OnRemove so that a
 * destroyed view leaves no handler behind.
 */
using strange.extensions.mediation.impl;
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views
{
    public class GoBackButtonMediator : Mediator
    {
        #region Injected Properties

        [Inject]
        public GoBackButtonView View { get; set; }

        [Inject]
        public INavigationService NavigationService { get; set; }

        #endregion

        #region Overrides

        public override void OnRegister()
        {
            base.OnRegister();

            // Added after base registration, so the injected View and NavigationService are
            // available.
            View.ButtonClickedSignal.AddListener(ClickHandler);
        }

        public override void OnRemove()
        {
            // Removed before the base cleanup runs, the reverse of the order in OnRegister.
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
