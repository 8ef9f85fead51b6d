/*
 * Connects the spell details popup to navigation. While registered, it listens for the evolve
 * signal. On that signal it closes the popup, gets the evolve spell screen from the navigation
 * service, initializes the screen with the chosen spell and navigates to it.
 */
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens;
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views.New
{
    public class SpellCardDetailsPopupMediator : Mediator
    {
        [Inject]
        public SpellCardDetailsPopup View { get; set; }

        [Inject]
        public INavigationService NavigationService { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            View.SpellSelectedForEvolveSignal.AddListener(SpellSelectedForEvolveHandler);
        }

        public override void OnRemove()
        {
            // Removes the listener added in OnRegister, so the view keeps no handler of a removed
            // mediator.
            View.SpellSelectedForEvolveSignal.RemoveListener(SpellSelectedForEvolveHandler);

            base.OnRemove();
        }

        private void SpellSelectedForEvolveHandler(Common.Models.GameSpell spell)
        {
            // The popup is closed before navigating, which also disarms its evolve button through
            // Close.
            View.Close();
            var view = NavigationService.GetScreen<EvolveSpellScreenView>();
            view.Initialize(spell);
            NavigationService.Navigate < EvolveSpellScreenView > (view);
        }
    }
}
