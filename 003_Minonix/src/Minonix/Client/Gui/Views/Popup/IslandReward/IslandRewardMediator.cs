/*
 * Connects the three signals of IslandRewardView to app actions. Continue only closes the popup.
 * Claiming closes it, copies the units, spells and champions of the user's pending quest reward
 * into the user info, clears that reward and navigates to the world map. Card details open the
 * popup that matches the reward's item type. Listeners are added in OnRegister and removed in
 * OnRemove before the base call.
 */
using Minonix.Client.Factory;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New.GuardianDetails.Domain;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Map;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views.Popup.IslandReward {
    public sealed class IslandRewardMediator : Mediator {

        [UsedImplicitly]
        [Inject]
        public IslandRewardView View { get; private set; }
        
        [UsedImplicitly]
        [Inject]
        public INavigationService NavigationService { get; private set; }

        [UsedImplicitly]
        [Inject]
        public IApp App { get; private set; }

        [UsedImplicitly]
        [Inject]
        public IViewManager ViewManager { get; private set; }

        public override void OnRegister() {
            base.OnRegister();

            View.ContinueSignal.AddListener(OnContinue);
            View.ClaimRewardSignal.AddListener(OnClaimReward);
            View.CardDetailsSignal.AddListener(OnCardDetails);
        }

        public override void OnRemove() {
            View.ContinueSignal.RemoveListener(OnContinue);
            View.ClaimRewardSignal.RemoveListener(OnClaimReward);
            View.CardDetailsSignal.RemoveListener(OnCardDetails);

            base.OnRemove();
        }

        private void OnContinue() {
            View.Close();
        }

        /// <summary>
        /// QuestReward is read by every step before it is set to null, so the null assignment has
        /// to stay after the updates. Units and spells are applied only when present; champions
        /// also need at least one entry, since the first one is read.
        /// </summary>
        private void OnClaimReward() {
            View.Close();

            if (App.UserInfo.QuestReward.Units != null) {
                App.UserInfo.UpdateUnits(App.UserInfo.QuestReward.Units);
            }

            if (App.UserInfo.QuestReward.Spells != null) {
                App.UserInfo.UpdateSpells(App.UserInfo.QuestReward.Spells);
            }

            if (App.UserInfo.QuestReward.Champions != null && App.UserInfo.QuestReward.Champions.Count > 0) {
                App.UserInfo.UserChampions.UpdateChampions(App.UserInfo.QuestReward.Champions);
                // Only the first champion in the reward becomes NewUserChampion.
                App.UserInfo.NewUserChampion = App.UserInfo.QuestReward.Champions[0].Champion;
            }
            App.UserInfo.QuestReward = null;

            WorldMap map = NavigationService.GetScreen<WorldMap>();
            NavigationService.Navigate(map);
        }

        /// <summary>
        /// Tries the reward as a unit, then a spell, then a champion; the first match opens its
        /// popup and returns, and a reward of any other type opens nothing. Unit and champion
        /// details are added to the current view, while spell details go through SetView.
        /// </summary>
        private void OnCardDetails(IslandRewardData data) {
            // A new GameFactory is built on each request to turn the protocol item into the game
            // object that the detail popup shows.
            GameFactory f = new GameFactory(App.Settings, App);

            UnitGameItem unitGameItem = data.Reward as UnitGameItem;
            if (unitGameItem != null) {
                ViewManager.AddViewToCurrent("GuardianCardDetailsPopup", new GuardianDetailsData {
                    GameUnit = f.CreateGameUnit(unitGameItem)
                });
                return;
            }

            SpellGameItem spellGameItem = data.Reward as SpellGameItem;
            if (spellGameItem != null) {
                ViewManager.SetView("SpellCardDetailsPopup", new SpellDetailsVO {
                    GameSpell = f.CreateGameSpell(spellGameItem)
                });
                return;
            }

            ChampionGameItem championGameItem = data.Reward as ChampionGameItem;
            if (championGameItem != null) {
                ViewManager.AddViewToCurrent("ChampionCardDetailsPopup", new ChampionCardDetailsVO {
                    CardChampion = f.CreateGameChampion(championGameItem.Id)
                });
            }
        }
    }
}
