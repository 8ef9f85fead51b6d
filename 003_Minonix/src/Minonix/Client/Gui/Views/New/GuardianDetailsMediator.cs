/*
 * StrangeIoC mediator for the guardian card detail popup. It listens to the view's upgrade and
 * evolve signals from registration until removal. Either signal closes the popup and fetches the
 * upgrade/evolve screen from the navigation service. It then initializes that screen with the
 * guardian and the matching update type, and navigates to it.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Scripts.Core.Services;
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views.New
{
	public class GuardianDetailsMediator : Mediator
    {
        [Inject]
		public GuardianCardDetailsPopup View { get; set; }
        [Inject]
        public IDataService DataService { get; set; }
        [Inject]
        public INavigationService NavigationService { get; set; }

        public override void OnRegister()
		{
            base.OnRegister();
            View.GuardianSelectedForUpgradeSignal.AddListener(GuardianSelectedForUpgradeHandler);
            View.GuardianSelectedForEvolveSignal.AddListener(GuardianSelectedForEvolveHandler);
        }

        public override void OnRemove()
        {
            // Listeners are removed here so a removed mediator no longer reacts to the popup's
            // signals.
            View.GuardianSelectedForUpgradeSignal.RemoveListener(GuardianSelectedForUpgradeHandler);
            View.GuardianSelectedForEvolveSignal.RemoveListener(GuardianSelectedForEvolveHandler);
            base.OnRemove();
        }

        private void GuardianSelectedForUpgradeHandler(GameUnit guardian)
        {
            View.Close();

            var s = NavigationService.GetScreen<UpgradeEvolveScreenView>();
            // The screen is initialized before Navigate, so it already holds the guardian and mode
            // when navigation happens.
            s.Initialize(guardian, UpdateType.Upgrade);
            NavigationService.Navigate(s);
        }

        private void GuardianSelectedForEvolveHandler(GameUnit guardian)
        {
            View.Close();

            var s = NavigationService.GetScreen<UpgradeEvolveScreenView>();
            s.Initialize(guardian, UpdateType.Evolve);
            NavigationService.Navigate(s);
        }
    }
}
