/*
 * Connects the deck builder screen view to the data and navigation services. OnRegister subscribes
 * to the view's data, deck update, change-deck and slot click signals and to the card filter
 * signal, and OnRemove unsubscribes from each. A data request loads the current champion's free
 * and in-deck guardians and spells and the user's artifacts into the view. A deck update writes
 * card ids into the champion's deck and sends it through the data service, and a slot click clears
 * "new" labels and opens the evolve, upgrade or details view for that card.
 */
using System.Linq;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.New.DeckBuilder.Filters;
using Minonix.Client.Gui.Views.New.DeckBuilder.Filters.Signals;
using Minonix.Client.Gui.Views.New.GuardianDetails.Domain;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Scripts.Core.Services;
using JetBrains.Annotations;
using UnityEngine;

// ReSharper disable Unity.InefficientPropertyAccess

namespace Minonix.Client.Gui.Views.Screens
{
    public class DeckBuilderScreenMediator : strange.extensions.mediation.impl.Mediator
    {
        #region Variables

        [Inject]
        public DeckBuilderScreenView View { get; set; }

        [Inject]
        public IDataService DataService { get; set; }

        [Inject]
        public INavigationService NavigationService { get; set; }

        [Inject]
        public IViewManager ViewManager { get; set; }

        [UsedImplicitly]
        [Inject]
        public CardFilterChangedSignal CardFilterChangedSignal { get; private set; }

        private CardFilterType _currentFilterType;

        #endregion


        #region Implementing of Mediator

        /// <summary>
        /// Each listener added here is removed in OnRemove, so a removed mediator no longer
        /// receives view or filter events.
        /// </summary>
        public override void OnRegister()
        {
            View.RequestDataSignal.AddListener(RequestDataHandler);
            View.UpdateDeckSignal.AddListener(UpdateDeckHandler);
            View.ChangeDeckButtonClickSignal.AddListener(ChangeDeckButtonClickHandler);
            View.OnDeckViewClickSignal.AddListener(OnDeckViewClickHandler);
            CardFilterChangedSignal.AddListener(OnCardFiltered);
        }


        public override void OnRemove()
        {
            View.RequestDataSignal.RemoveListener(RequestDataHandler);
            View.UpdateDeckSignal.RemoveListener(UpdateDeckHandler);
            View.ChangeDeckButtonClickSignal.RemoveListener(ChangeDeckButtonClickHandler);
            View.OnDeckViewClickSignal.RemoveListener(OnDeckViewClickHandler);
            CardFilterChangedSignal.RemoveListener(OnCardFiltered);
        }
        #endregion

        
        #region Events Handlers
        /// <summary>
        /// Guardian slots are checked before spell slots; a slot with neither card does nothing.
        /// Labels are cleared before navigating, and evolving takes priority over upgrading.
        /// </summary>
        private void OnDeckViewClickHandler(DeckSlotView deckSlotView)
        {
            if (deckSlotView.GuardianCard != null)
            {
                GameUnit gameGuardian = deckSlotView.GuardianCard.Guardian;
                CheckGuardianSlotOnNewLabel(deckSlotView);
                if (deckSlotView.UpgradeEvolveNotificationView.CanEvolve)
                {
                    UpgradeEvolveScreenView upgradeEvolveScreenView = NavigationService.GetScreen<UpgradeEvolveScreenView>();
                    upgradeEvolveScreenView.Initialize(gameGuardian, UpdateType.Evolve);
                    NavigationService.Navigate(upgradeEvolveScreenView);
                    return;
                }
                if (deckSlotView.UpgradeEvolveNotificationView.CanUpgrade)
                {
                    UpgradeEvolveScreenView upgradeEvolveScreenView = NavigationService.GetScreen<UpgradeEvolveScreenView>();
                    upgradeEvolveScreenView.Initialize(gameGuardian, UpdateType.Upgrade);
                    NavigationService.Navigate(upgradeEvolveScreenView);
                    return;
                }

                // Reached only when the guardian can neither evolve nor upgrade.
                ViewManager.AddView("GuardianCardDetailsPopup", new GuardianDetailsData {GameUnit = gameGuardian, IsCanUpgradeEvolve = true, CanShowCardPiecesCounter = true});
            }
            else if (deckSlotView.SpellCard != null)
            {
                // Spells have no upgrade branch: they either open the evolve screen or the details
                // popup.
                CheckSpellSlotOnNewLabel(deckSlotView);
                if (deckSlotView.UpgradeEvolveNotificationView.CanEvolve)
                {
                    EvolveSpellScreenView evolveSpellScreenView = NavigationService.GetScreen<EvolveSpellScreenView>();
                    evolveSpellScreenView.Initialize(deckSlotView.SpellCard.GameSpell);
                    NavigationService.Navigate(evolveSpellScreenView);
                    return;
                }
                
                ViewManager.SetView("SpellCardDetailsPopup", new SpellDetailsVO{GameSpell = deckSlotView.SpellCard.GameSpell, IsCanEvolve = true, CanShowCardPiecesCounter = true});
            }
        }
        
        /// <summary>
        /// Request user scrolls to show at deck building screen
        /// </summary>
        private void RequestDataHandler()
        {
            // Every query uses View.CurrentChampion, except artifacts, which belong to the user;
            // note that LoadData takes artifacts third, between the free and deck lists.
            var freeGuardians = DataService.GetFreeGuardians(View.CurrentChampion);
            var freeSpells = DataService.GetFreeSpells(View.CurrentChampion);
            var deckGuardians = DataService.GetDeckGuardians(View.CurrentChampion);
            var deckSpells = DataService.GetDeckSpells(View.CurrentChampion);
            var artifacts = DataService.GetUserArtifacts();
            View.LoadData(freeGuardians, freeSpells, artifacts, deckGuardians, deckSpells);
        }


        /// <summary>
        /// Handles deck update request.
        /// </summary>
        /// <param name="champion">Champion to update deck for.</param>
        /// <param name="guardians">List of guardians to fill champion deck.</param>
        /// <param name="spells">List of spells to fill champion deck.</param>
        private void UpdateDeckHandler(GameChampion champion, GameUnit[] guardians, GameSpell[] spells)
        {
            // A null champion or deck saves nothing and makes no service call.
            if (champion == null || champion.UserChampion.Deck == null)
            {
                return;
            }


            var deck = champion.UserChampion.Deck;
            // A null array leaves that part of the deck unchanged, e.g. guardians null and spells
            // [a, b] replace only deck.Spells with the ids of a and b.
            if (guardians != null)
            {
                // Ids are stored in the array's order, replacing the whole list.
                deck.Units = guardians.Select(g => g.Id).ToList();
            }

            if (spells != null)
            {
                deck.Spells = spells.Select(s => s.Id).ToList();
            }

            // The deck object is changed locally before the call, and the service receives only
            // the champion slot; a failed update is just logged, and the local deck keeps the new
            // ids.
            DataService.UpdateDeck(
                champion.UserChampion.UserChampionSlot,
                s_taskRes =>
                                {
                                    if (!s_taskRes)
                                    {
                                        Debug.LogError("DeckUpdate failed");
                                    }
                                    else
                                    {
                                        Debug.Log("DeckUpdate complete");
                                    }
                                });
        }

        
        /// <summary>
        /// Changing the deck goes back to the previous screen.
        /// </summary>
        private void ChangeDeckButtonClickHandler()
        {
            NavigationService.GoBack();
        }

        #endregion

        /// <summary>
        /// Clears the "new" label on every guardian card in the list with the same Id as the
        /// clicked slot's guardian, then on the slot's own card view and the slot itself.
        /// </summary>
        private void CheckGuardianSlotOnNewLabel(DeckSlotView deckSlotView)
        {
            var deckGuardianId = deckSlotView.GuardianCard.Guardian.Id;
            foreach (var card in View.GuardiansList.Items)
            {
                if (card.Guardian != null)
                {
                    if (card.Guardian.Id == deckGuardianId)
                    {
                        card.GuardianCardView.SetNewLabel(false);
                    }
                }
            }
            
            deckSlotView.GuardianCard.GuardianCardView.SetNewLabel(false);
            deckSlotView.SetNewLabel(false);
        }
        
        /// <summary>
        /// Same as the guardian version, matching spell cards in View.SpellsList by GameSpell Id.
        /// </summary>
        private void CheckSpellSlotOnNewLabel(DeckSlotView deckSlotView)
        {
            var deckGuardianId = deckSlotView.SpellCard.GameSpell.Id;
            foreach (var card in View.SpellsList.Items)
            {
                if (card.GameSpell != null)
                {
                    if (card.GameSpell.Id == deckGuardianId)
                    {
                        card.SpellCardView.SetNewLabel(false);
                    }
                }
            }
            
            deckSlotView.SpellCard.SpellCardView.SetNewLabel(false);
            deckSlotView.SetNewLabel(false);
        }

        /// <summary>
        /// Passes the chosen filter type straight to the view, which does the filtering.
        /// </summary>
        private void OnCardFiltered(CardFilterType cardFilterType)
        {
            View.Filter(cardFilterType);
        }
    }
}
