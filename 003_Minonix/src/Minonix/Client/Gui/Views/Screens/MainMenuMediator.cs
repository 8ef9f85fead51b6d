/*
 * Mediator for the main menu bar that listens to the view's button signal between OnRegister and
 * OnRemove and turns each button into navigation. Collection goes straight to the deck builder.
 * The other buttons look up their screen and navigate only if one was chosen. Obelisks runs the
 * obelisk tutorial instead when that tutorial is incomplete and not already the current one.
 */
using System;
using Assets.Scripts.Tutorials;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens.Pvp;
using Minonix.Client.Gui.Views.Screens.Settings;
using Minonix.Client.Map;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views.Screens
{
    public class MainMenuMediator: Mediator
    {
        [Inject]
        public MainMenuBarView View { get; set; }

        [UsedImplicitly]
        [Inject]
        public IViewManager ViewManager { get; set; }

        [Inject]
        public INavigationService NavigationService { get; set; }

        [Inject]
        public IApp App { get; set; }

        [Inject]
        public ISettings Settings { get; set; }
        
        public override void OnRegister()
        {
            base.OnRegister();

            View.ButtonClickedSignal.AddListener(ButtonClicked);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            View.ButtonClickedSignal.RemoveListener(ButtonClicked);
        }

        private void ButtonClicked(MainMenuBarView.MenuButton button)
        {
            // Stays null when a case chooses not to navigate, and then nothing happens.
            IScreen screen = null;

            switch(button)
            {
                case MainMenuBarView.MenuButton.Collection:
                    NavigateToDeck();
                    return;
                case MainMenuBarView.MenuButton.Pvp:
                    screen = NavigationService.GetScreen<PvpScreenView>();
                    break;
                case MainMenuBarView.MenuButton.WorldMap:
                    screen = NavigationService.GetScreen<WorldMap>();
                    break;
                case MainMenuBarView.MenuButton.Obelisks:
                    // With the tutorial incomplete and another group current, the tutorial runs
                    // and no screen opens; if the obelisk tutorial is already current, the screen
                    // opens.
                    if (!App.UserInfo.IsTutorialComplete(TutorialGroup.Obelisk) &&
                        MonoSingleton<TutorialServiceStarter>.Instance.CurrentSpecificTutorialGroup != TutorialGroup.Obelisk)
                    {
                        MonoSingleton<TutorialServiceStarter>.Instance.RunSpecificTutorial(TutorialGroup.Obelisk);
                    }
                    else
                    {
                        screen = NavigationService.GetScreen<ObelisksScreenView>();
                    }
                    break;

                case MainMenuBarView.MenuButton.Settings:
                    screen = NavigationService.GetScreen<SettingsScreenView>();
                    break;
                default:
                    // Any value outside the enum throws.
                    throw new ArgumentOutOfRangeException("button");
            }

            if (screen != null)
            {
                NavigationService.Navigate(screen);
            }
        }

        private void NavigateToDeck()
        {
            DeckBuilderScreenView screen = NavigationService.GetScreen<DeckBuilderScreenView>();
            NavigationService.Navigate(screen);
        }
    }
}
