/*
 * StrangeIoC mediator that turns the guardian popup's upgrade and evolve signals into navigation.
 * Listeners are added in OnRegister and removed in OnRemove. Each handler closes the popup and
 * fetches the UpgradeEvolveScreenView from the navigation service. It initializes that screen with
 * the guardian and the chosen UpdateType, then navigates to it.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views.New
{
	public class GuardianCardDetailsPopupMediator : Mediator
	{
		[Inject]
		public GuardianCardDetailsPopup View { get; set; }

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
			// Removed in the same pairs as added, so the view's signals stop calling into this
			// mediator once it is removed.
			View.GuardianSelectedForUpgradeSignal.RemoveListener(GuardianSelectedForUpgradeHandler);
			View.GuardianSelectedForEvolveSignal.RemoveListener(GuardianSelectedForEvolveHandler);

			base.OnRemove();
		}

		private void GuardianSelectedForUpgradeHandler(GameUnit guardian)
		{
			View.Close();

			var viewScreen = NavigationService.GetScreen<UpgradeEvolveScreenView>();
			// Initialize runs before Navigate so the screen already holds the guardian and its
			// mode when shown.
			viewScreen.Initialize(guardian, UpdateType.Upgrade);
			NavigationService.Navigate(viewScreen);
		}

		private void GuardianSelectedForEvolveHandler(GameUnit guardian)
		{
			View.Close();

			var viewScreen = NavigationService.GetScreen<UpgradeEvolveScreenView>();
			viewScreen.Initialize(guardian, UpdateType.Evolve);
			NavigationService.Navigate(viewScreen);
		}
	}
}
