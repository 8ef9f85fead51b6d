/*
 * Connects the spell evolve view to the data service. Cost requests from the view go to
 * DataService.GetCostForEvolve, and the reply returns through View.OnGetEvolveCost. An evolve
 * request sends the spell id, its stored price and the current evolve's artifacts, and the
 * resulting UserSpell is handed back to the view.
 */
using Motor.Model;
using Motor.Protocol;
using Motor.Protocol.Messages;
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views.Screens
{
    using System.Collections.Generic;

    using Minonix.Client.Core;
    using Minonix.Client.Scripts.Core.Services;

    using Motor.Shared;

    public class EvolveSpellScreenMediator : Mediator
    {
        [Inject] 
        public EvolveSpellScreenView View { get; set; }

        [Inject]
        public IDataService DataService { get; set; }

        [Inject]
        public Minonix.Client.Gui.Services.INavigationService NavigationService { get; set; }

        // NOTE: Mediator lifecycle.
        public override void OnRegister()
        {
            base.OnRegister();

            // Both listeners are removed in OnRemove before the base cleanup runs.
            View.EvolveSpellSignal.AddListener(EvolveSpell);
            View.GetEvolveCostSignal.AddListener(GetCostForEvolve);
        }

        public override void OnRemove()
        {
            View.EvolveSpellSignal.RemoveListener(EvolveSpell);
            View.GetEvolveCostSignal.RemoveListener(GetCostForEvolve);

            base.OnRemove();
        }

        private void GetCostForEvolve(ObjectId spellId)
        {
            DataService.GetCostForEvolve(spellId, OnEvolveCost);
        }

        private void OnEvolveCost(int cost)
        {
            View.OnGetEvolveCost(cost);
        }

        private void EvolveSpell()
        {
            var spellInfo = View.GameSpell.CurrentEvolve;
            // The price is read from App.Instance.UserInfo.SpellEvolvePrices by spell id, so it
            // must be stored there before this runs.
            DataService.EvolveUserSpell(
                View.GameSpell.Id, 
                App.Instance.UserInfo.SpellEvolvePrices[View.GameSpell.Id], 
                spellInfo.Artifacts, 
                OnEvolveComplete
            );
        }

        private void OnEvolveComplete(UserSpell userSpell)
        {
            // The stored price for the spell is dropped once the evolve succeeds, before the view
            // is updated.
            App.Instance.UserInfo.SpellEvolvePrices.Remove(userSpell.Id);
            View.OnEvolveComplete(userSpell);
        }
    }
}
