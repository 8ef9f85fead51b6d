/*
 * One item of the circular champion list. It shows a locked, empty or active card and feeds a
 * cooldown view with the champion's special-mission cooldown. It fires the click signals it is
 * handed by ChampionCircleList and recalculates its drop area after scrolling. When the cooldown
 * view reports it has unlocked, the item turns its collider back on. The cooldown handler is
 * attached only while the item is enabled.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Views.Popup.StartMission.SelectChampion;
using Minonix.Client.Gui.Widgets.CircularScrollingList;
using Minonix.Client.Gui.Widgets.tk2d;
using strange.extensions.signal.impl;
using UnityEngine;
using System;

namespace Minonix.Client.Gui.Views.SelectChampion.CircleList
{
    public class ChampionCircleScrollListItem : CircleListItem<ChampionListItemData>
    {
        /// <summary>
        /// Assigned by ChampionCircleList, so it is null until that list initializes the item.
        /// </summary>
        public Signal<GameChampion> OnClickItem;
        public Signal<int> OnBuySlotSignal;
        [SerializeField]
        private ActiveChampionItemView _activeChampionItemView;
        [SerializeField]
        private NotActiveChampionItemView _notActiveChampionItemView;
        [SerializeField]
        private DropArea _dropArea;

        [SerializeField]
        private CooldownView _cooldownView;

        public DropArea DropArea { get { return _dropArea; } }

        public override void Initialize(ChampionListItemData valueObject)
        {
	        // Uses the same order as ChampionSelectorItem: locked, then empty, then champion. A
	        // slot matching none of them keeps its previous sub-view state.
	        if (valueObject.IsLocked)
	        {
		        _activeChampionItemView.gameObject.SetActive(false);
		        _notActiveChampionItemView.gameObject.SetActive(true);
		        _notActiveChampionItemView.Init(valueObject.SlotPrice, valueObject.UnlockLevel);
	        } else if (valueObject.IsEmptySlot)
	        {
		        _activeChampionItemView.gameObject.SetActive(false);
		        _notActiveChampionItemView.gameObject.SetActive(false);
	        }
	        else if (valueObject.Champion != null)
	        {
		        _activeChampionItemView.gameObject.SetActive(true);
		        _notActiveChampionItemView.gameObject.SetActive(false);
		        _activeChampionItemView.Init(valueObject.Champion, valueObject.HpStat, valueObject.DeckStat);
	        }

			if (_cooldownView != null)
			{
				// Slots without a champion get TimeSpan.Zero. For a champion the special-mission
				// cooldown is used, whatever mode the list is in.
				_cooldownView.Init(valueObject.Champion != null ? valueObject.Champion.GetSpecialMissionCooldown() : TimeSpan.Zero);
			}
        }

        /// <summary>
        /// Writes the champion into the shared slot data object and forces the active view on,
        /// using the stored stats.
        /// </summary>
        public void InsertCard(GameChampion champion)
        {
            CurrentItemData.Champion = champion;
            _activeChampionItemView.gameObject.SetActive(true);
            _notActiveChampionItemView.gameObject.SetActive(false);
            _activeChampionItemView.Init(champion, CurrentItemData.HpStat, CurrentItemData.DeckStat);
        }

        /// <summary>
        /// The base handling runs first. After that a champion click and a buy click can both fire
        /// on the same tap if the slot has a champion and a price above zero.
        /// </summary>
        protected override void ClickHandler()
        {
            base.ClickHandler();

            if (OnClickItem != null && CurrentItemData.Champion != null)
            {
                OnClickItem.Dispatch(CurrentItemData.Champion);
            }

            // A price above zero sends the buy signal carrying that price.
            if (OnClickItem != null && CurrentItemData.SlotPrice > 0)
            {
                OnBuySlotSignal.Dispatch(CurrentItemData.SlotPrice);
            }
        }

	    protected override void ScrollHandler()
	    {
		    base.ScrollHandler();

		    // circle list works through animations so dropArea need to recalculate it bounds on animation completing
		    if (DropArea != null)
		    {
			    DropArea.RecalculateBounds();
		    }
	    }

	    /// <summary>
	    /// Attached on enable and detached on disable, so a disabled item does not react to its
	    /// cooldown finishing.
	    /// </summary>
	    private void OnEnable()
	    {
		    if (_cooldownView != null)
		    {
			    _cooldownView.Unlocked += CooldownUnlockedHandler;
			}
		}

	    private void OnDisable()
	    {
		    if (_cooldownView != null)
		    {
			    _cooldownView.Unlocked -= CooldownUnlockedHandler;
			}
		}

	    private void CooldownUnlockedHandler()
	    {
		    // When the cooldown ends, the collider is switched back on so the item takes clicks
		    // again.
		    SetColliderActive(true);
	    }

	    private void SetColliderActive(bool isEnabled)
	    {
		    var usedCollider = GetComponent<Collider>();
		    // If the object has no collider, nothing happens.
		    if (usedCollider != null)
		    {
			    usedCollider.enabled = isEnabled;
		    }
	    }
	}
}
