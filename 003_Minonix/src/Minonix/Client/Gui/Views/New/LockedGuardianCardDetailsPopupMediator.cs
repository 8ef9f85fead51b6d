/*
 * Mediator for the locked guardian popup's obelisk request. It closes the popup. If the obelisk
 * tutorial is incomplete and is not the group currently running, it goes back and starts that
 * tutorial; otherwise it navigates to the ObelisksScreenView. The listener is held from OnRegister
 * to OnRemove.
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
    public class LockedGuardianCardDetailsPopupMediator : Mediator
    {
        [Inject]
        public LockedGuardianCardDetailsPopup View { get; set; }

        [Inject]
        public INavigationService NavigationService { get; set; }

        [Inject]
        public IApp App { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.GetInObeliskSignal.AddListener(OnGetInObelisk);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.GetInObeliskSignal.RemoveListener(OnGetInObelisk);
        }

        private void OnGetInObelisk(GameUnit guardian)
        {
            View.Close();

			// Example: tutorial incomplete and another group running starts the obelisk tutorial;
			// tutorial incomplete but obelisk group running, or tutorial complete, opens the
			// obelisk screen.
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
