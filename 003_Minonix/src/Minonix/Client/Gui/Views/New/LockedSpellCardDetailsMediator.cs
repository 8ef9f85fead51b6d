/*
 * Mediator for the locked spell popup's obelisk request, with the same flow as the guardian one.
 * It closes the popup. It then either goes back and starts the obelisk tutorial, when that
 * tutorial is incomplete and not running, or navigates to the ObelisksScreenView.
 */
using Assets.Scripts.Tutorials;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views.New
{
	public class LockedSpellCardDetailsMediator : Mediator
	{
		[Inject]
		public LockedSpellCardDetailsPopup View { get; set; }

		[Inject]
		public INavigationService NavigationService { get; set; }

		[Inject]
		public IApp App { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			View.GetInObeliskSignal.AddListener(OnGetSpellInObelisk);
		}

		public override void OnRemove()
		{
			View.GetInObeliskSignal.RemoveListener(OnGetSpellInObelisk);
			base.OnRemove();
		}

		private void OnGetSpellInObelisk(GameSpell gameSpell)
		{
			View.Close();

			// The second test keeps the tutorial from being started again while it is the current
			// group; in that case the obelisk screen opens.
			if (App.UserInfo.IsTutorialComplete(TutorialGroup.Obelisk) == false && MonoSingleton<TutorialServiceStarter>.Instance.CurrentSpecificTutorialGroup != TutorialGroup.Obelisk)
			{
				NavigationService.GoBack();
				MonoSingleton<TutorialServiceStarter>.Instance.RunSpecificTutorial(TutorialGroup.Obelisk);
			}
			else
			{
				var viewScreen = NavigationService.GetScreen<ObelisksScreenView>();
				NavigationService.Navigate(viewScreen);
			}
		}
	}
}
