/*
 * One champion slot card in the carousel. Initialize shows the locked, empty or active sub-view to
 * match the slot data, and InsertCard later puts a champion into the slot. The tk2d click is
 * turned into two signals, a champion click and a buy-slot click, which the selector listens to.
 * The click handler is subscribed only while the object is enabled.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Widgets.tk2d;
using JetBrains.Annotations;
using UnityEngine;
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.SelectChampion
{
    public class ChampionSelectorItem : MonoBehaviour
    {
        [SerializeField, UsedImplicitly]
        private tk2dUIItem _tk2dUiItem;

        [SerializeField, UsedImplicitly]
        private tk2dUIItem _buySlotBtn;

        [SerializeField, UsedImplicitly]
        private ActiveChampionItemView _activeChampionItemView;

        [SerializeField, UsedImplicitly]
        private NotActiveChampionItemView _notActiveChampionItemView;

        [SerializeField, UsedImplicitly]
        private DropArea _dropArea;

        public Signal<GameChampion> OnClickSignal = new Signal<GameChampion>();
        public Signal<int> OnBuySlotSignal = new Signal<int>();

        /// <summary>
        /// Holds the slot data object itself, so InsertCard's write to Champion is seen by every
        /// reader of the same object, including the selector's SelectedChampion.
        /// </summary>
        public ChampionListItemData CurrentItemData { get; set; }
        public bool IsSpecial { get; set; }
        public bool IsClanBoss { get; set; }

        public DropArea DropArea { get { return _dropArea; } }

        public virtual void Initialize(ChampionListItemData valueObject)
        {
            CurrentItemData = valueObject;

            // The checks run in order: locked first, then empty, then champion. A slot matching
            // none of them leaves both sub-views as they were.
            if (valueObject.IsLocked)
            {
                _activeChampionItemView.gameObject.SetActive(false);
                _notActiveChampionItemView.gameObject.SetActive(true);
                _notActiveChampionItemView.Init(valueObject.SlotPrice, valueObject.UnlockLevel);
            }
            else if (valueObject.IsEmptySlot)
            {
	            _activeChampionItemView.gameObject.SetActive(false);
	            _notActiveChampionItemView.gameObject.SetActive(false);
            } else if (valueObject.Champion != null)
            {
                _activeChampionItemView.gameObject.SetActive(true);
                _notActiveChampionItemView.gameObject.SetActive(false);
                _activeChampionItemView.Init(valueObject.Champion, valueObject.HpStat, valueObject.DeckStat);
            }
        }

        /// <summary>
        /// Switches to the active view whatever state the card was in, and reuses the stats already
        /// stored in the slot data.
        /// </summary>
        public void InsertCard(GameChampion champion)
        {
            CurrentItemData.Champion = champion;
            _activeChampionItemView.gameObject.SetActive(true);
            _notActiveChampionItemView.gameObject.SetActive(false);
            _activeChampionItemView.Init(champion, CurrentItemData.HpStat, CurrentItemData.DeckStat);
        }

        /// <summary>
        /// The two checks are independent. A slot that has both a champion and a price above zero
        /// dispatches both signals on one click.
        /// </summary>
        public void ClickHandler()
        {
            if (OnClickSignal != null && CurrentItemData.Champion != null)
            {
                OnClickSignal.Dispatch(CurrentItemData.Champion);
            }

            if (OnBuySlotSignal != null && CurrentItemData.SlotPrice > 0)
            {
                OnBuySlotSignal.Dispatch(CurrentItemData.SlotPrice);
            }
        }

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable keeps exactly one handler attached
        /// across repeated enable and disable cycles.
        /// </summary>
        protected virtual void OnEnable()
        {
            if(_tk2dUiItem != null)
            {
                _tk2dUiItem.OnClick += ClickHandler;
            }
        }

        protected virtual void OnDisable()
        {
            if(_tk2dUiItem != null)
            {
                _tk2dUiItem.OnClick -= ClickHandler;
            }
        }
    }
}
