/*
 * Decides whether a unit or spell card shows an upgrade or evolve badge by checking the player's
 * level, artifacts and wallet against the item's cost. The view dispatches CheckUnit or CheckSpell
 * after storing the item and ItemObjectId, and the matching handler reads them. Costs come from
 * the cached dictionaries in App.UserInfo when present, or else from DataService through a
 * callback. Once a check passes, the handler calls ShowUpgrade or ShowEvove on the view.
 */
using Minonix.Client.Battle;
using Minonix.Client.Common.ModelsExt;
using Minonix.Client.Core;
using Minonix.Client.Scripts.Core.Services;
using Motor.Protocol.Messages;

namespace Minonix.Client.Gui.Views.New.DeckBuilder {
    public class UpgradeEvolveNotificationMediator : strange.extensions.mediation.impl.Mediator {
        [Inject]
        public IDataService DataService { get; set; }

        [Inject]
        public IApp App { get; set; }

        [Inject]
        public ISettings Settings { get; set; }

        [Inject]
        public UpgradeEvolveNotificationView View { get; set; }

        /// <summary>
        /// Listeners added here are removed in OnRemove with the same handlers, so a removed
        /// mediator stops answering the view.
        /// </summary>
        public override void OnRegister() {
            View.CheckUnit.AddListener(OnCheckUnitHandler);
            View.CheckSpell.AddListener(OnCheckSpellHandler);
        }

        public override void OnRemove() {
            View.CheckUnit.RemoveListener(OnCheckUnitHandler);
            View.CheckSpell.RemoveListener(OnCheckSpellHandler);
        }

        /// <summary>
        /// Spell evolve is checked in order: not at max evolve, hero level at least MinHeroLevel,
        /// every artifact Amount covered (needing 3 while owning 2 stops it), then the coin price
        /// from cache or DataService.
        /// </summary>
        private void OnCheckSpellHandler() {
            var evolveInfo = View.GameSpell.CurrentEvolve;
            
            if (View.GameSpell.IsMaxEvolve()) return;
            
            if (App.UserInfo.Progress.LevelInfo.Level < evolveInfo.MinHeroLevel) return;

            for (var index = 0; index < evolveInfo.Artifacts.Count; index++) {
                var artifact = evolveInfo.Artifacts[index];
                if (artifact.Amount > App.UserInfo.GetArtifactsCount(artifact.ArtifactId)) return;
            }
            
            if (App.UserInfo.SpellEvolvePrices.ContainsKey(View.ItemObjectId))
                CheckSpellEvolve(App.UserInfo.SpellEvolvePrices[View.ItemObjectId]);
            else
                DataService.GetCostForEvolve(View.ItemObjectId, CheckSpellEvolve);
        }

        private void OnCheckUnitHandler() {
            // At max level a unit can only show the evolve badge, and only if it is not also at
            // max evolve; below max level the upgrade cost decides.
            if (View.GameUnit.IsMaxLevel(Settings.BaseWeightsSettings)) {
                if (!View.GameUnit.IsMaxEvolve()) {
                    CheckEvolve();
                }
                
                return;
            }

            if (App.UserInfo.UnitUpgradeData.ContainsKey(View.ItemObjectId)) {
                var data = App.UserInfo.UnitUpgradeData[View.ItemObjectId];
                CheckUnitOnUpdate(data.Dust, data.Gems, data.Coins);
            } else {
                DataService.GetUnitDataForUpgrade(View.ItemObjectId,
                    success => CheckUnitOnUpdate(success.Dust, success.Gems, success.Coins));
            }
        }

        /// <summary>
        /// Upgrade needs enough dust and, through CheckUserOnMoney, enough coins or gems.
        /// </summary>
        private void CheckUnitOnUpdate(int dust, int gems, int coins) {
            if (App.UserInfo.Wallet.GetCurrencyValue(Common.Models.CurrencyType.Dust) >= dust && CheckUserOnMoney(coins, gems)) {
                View.ShowUpgrade();
            }
        }
        
        private void CheckEvolve() {
            var evolveInfo = View.GameUnit.CurrentEvolve;
            // Every artifact requirement must be met before any evolve price is checked or
            // fetched.
            for (var index = 0; index < evolveInfo.Artifacts.Count; index++) {
                var artifact = evolveInfo.Artifacts[index];
                if (artifact.Amount > App.UserInfo.GetArtifactsCount(artifact.ArtifactId)) return;
            }
            
            if (App.UserInfo.UnitEvolveData.ContainsKey(View.ItemObjectId)) {
                var data = App.UserInfo.UnitEvolveData[View.ItemObjectId];
                if (CheckUserOnMoney(data.Coins, data.Gems)) {
                    View.ShowEvove();
                }
            } else {
                DataService.GetNextEvolveUserUnit(View.ItemObjectId, success => {
                    if (CheckUserOnMoney(success.Coins, success.Gems)) {
                        View.ShowEvove();
                    }
                });
            }
        }

        /// <summary>
        /// Gems are passed as 0, so a spell whose coin price is 0 never shows the evolve badge.
        /// </summary>
        private void CheckSpellEvolve(int coins) {
            if (CheckUserOnMoney(coins, 0)) {
                View.ShowEvove();
            }
        }

        /// <summary>
        /// Coins take precedence: with coins above zero only coins are checked and gems are
        /// ignored; otherwise gems are checked. Both zero gives false. Example: coins 0, gems 5 and
        /// 7 gems in the wallet give true.
        /// </summary>
        private bool CheckUserOnMoney(int coins, int gems) {
            if (coins > 0) {
                return App.UserInfo.Wallet.GetCurrencyValue(Common.Models.CurrencyType.Coins) >= coins;
            }

            if (gems > 0) {
                return App.UserInfo.Wallet.GetCurrencyValue(Common.Models.CurrencyType.Gems) >= gems;
            }
            
            return false;
        }
    }
}
