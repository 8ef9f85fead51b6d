/*
 * Mediator for the PvP chest find-it page. When the view's GoToPvpSignal fires, it closes every
 * open view through the view manager, then gets the PvP screen from the navigation service and
 * navigates to it.
 */
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens.Pvp;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views.New.FindIt.FindInPvpChest
{
    public sealed class FindInPvpChestMediator
        : Mediator
    {
        [UsedImplicitly]
        [Inject]
        public FindInPvpChestView View { get; private set; }

        [UsedImplicitly]
        [Inject]
        public INavigationService NavigationService { get; private set; }

        [UsedImplicitly]
        [Inject]
        public IViewManager ViewManager { get; private set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.GoToPvpSignal.AddListener(OnGoToPvp);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.GoToPvpSignal.RemoveListener(OnGoToPvp);
        }

        private void OnGoToPvp()
        {
            // All views are closed before navigating, so no popup from the find-it flow remains
            // open over the PvP screen.
            ViewManager.CloseAllViews();
            PvpScreenView pvpScreen = NavigationService.GetScreen<PvpScreenView>();
            NavigationService.Navigate(pvpScreen);
        }
    }
}
