/*
 * Builds a carousel of champion slot cards from a list of slot data and chooses which page it
 * opens on. It sends card clicks to one of two places: in deck mode the click records the champion
 * and navigates back, otherwise it opens a details popup. Buy-slot clicks open a purchase popup.
 * Initialize must run before SelectedChampion is read, because it destroys the previous cards and
 * builds new ones. The champion picked in deck mode is kept only until the component is disabled.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Common.ModelsExt;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.BuySlot;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Widgets.Carousel;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Views.SelectChampion
{
    public class ChampionSelector : CarouselView
    {
        [SerializeField, UsedImplicitly]
        private ChampionSelectorItem _itemPrefab;
        [SerializeField, UsedImplicitly]
        private bool _isDeck; //means in Decks Mode
        [HideInInspector]
        public List<ChampionSelectorItem> ChampionSelectorItems = new List<ChampionSelectorItem>();
        /// <summary>
        /// Given to the buy-slot popup as its callback on every buy click.
        /// </summary>
        public Action OnBuySlotAction;
        /// <summary>
        /// Set only by a deck-mode click and cleared in OnDisable.
        /// </summary>
        private GameChampion _selectedChampion; //champion for spawn army

        public GameChampion SelectedChampion
        {
            get
            {
                // A champion picked by click takes priority over whichever card the carousel is
                // showing.
                if (_selectedChampion != null) return _selectedChampion;
                // Otherwise it falls back to the card on the current page, which can give null for
                // a locked or empty slot. It throws if the list is empty.
                return ChampionSelectorItems[CurrentPage].CurrentItemData.Champion;
            }
        }

        public void Initialize(List<ChampionListItemData> championsSlot, /*can be null*/ GameChampion currentChampion, bool special = false, bool isClanBoss = false)
        {

            ClearItems();

            // Stays -1 until a slot qualifies as the starting page, and then holds the first
            // qualifying index.
            int championIndex = -1;
            for (var i = 0; i < championsSlot.Count; i++)
            {
                var b = Instantiate(_itemPrefab);
                var item = b.GetComponent<ChampionSelectorItem>();
                item.IsSpecial = special;
                item.IsClanBoss = isClanBoss;
                item.Initialize(championsSlot[i]);
                item.OnClickSignal.AddListener(OnItemClick);
                item.OnBuySlotSignal.AddListener(OnBuySlotClick);
                ChampionSelectorItems.Add(item);
                AddExistingItem(item.transform);

                var champion = championsSlot[i].Champion;
                // Only the first qualifying slot is kept. Slots without a champion never qualify.
                if (champion == null || championIndex != -1) continue;
                // In special or clan-boss mode, the first champion whose matching mission cooldown
                // has run out wins. For example, with slots [empty, cooling down, ready] the
                // carousel opens on index 2. In normal mode, only the slot holding currentChampion
                // qualifies.
                if (special || (isClanBoss))
                {
                    var cooldown = special ? champion.GetSpecialMissionCooldown() : champion.GetClanBossMissionCooldown();

                    if (cooldown > TimeSpan.Zero) continue;
                }
                else if (champion != currentChampion) continue;
                championIndex = i;
            }

            Scale();
            // If nothing qualified, the carousel opens on the first page.
            SetPage(championIndex != -1 ? championIndex : 0, false);
        }

        protected override void OnAnimationComplete(AbstractGoTween tween)
        {
            //since animation does not go through cover order change, at animation complete buttons positions should be corrected
            for (int i = 0; i < ChampionSelectorItems.Count; i++)
            {
                ChampionSelectorItems[i].DropArea.RecalculateBounds();
            }
        }

        /// <summary>
        /// Listeners are removed before each card is destroyed. Both lists are then emptied so the
        /// base carousel and ChampionSelectorItems stay the same length.
        /// </summary>
        private void ClearItems()
        {
            for (var i = 0; i < ChampionSelectorItems.Count; i++)
            {
                ChampionSelectorItems[i].OnBuySlotSignal.RemoveListener(OnBuySlotClick);
                ChampionSelectorItems[i].OnClickSignal.RemoveListener(OnItemClick);
                Destroy(ChampionSelectorItems[i].gameObject);
            }

            Items.Clear();
            ChampionSelectorItems.Clear();
        }

        private void OnItemClick(GameChampion gameChampion)
        {
            if (_isDeck)
            {
                _selectedChampion = gameChampion;
                NavigationService.Instance.GoBack();
            }
            else
            {
                ViewManager.Instance.AddViewToCurrent("ChampionCardDetailsPopup", new ChampionCardDetailsVO { CardChampion = gameChampion });
            }
        }

        private void OnBuySlotClick(int slotCost)
        {
            ViewManager.Instance.SetView("BuySlotPopup", new BuySlotVo { SlotCost = slotCost, CallbackAction = OnBuySlotAction });
        }

        private void OnDisable()
        {
            // Dropping the deck-mode pick makes SelectedChampion read the carousel page again the
            // next time the view is shown.
            _selectedChampion = null;
        }
    }
}
