/*
 * Drives the circular champion list. Initialize fills the list, and when exactly two entries are
 * stubs it turns off finger scrolling and hides both arrow buttons. The arrows step the list
 * forward or back. In deck mode a click makes the clicked champion the user's current one and
 * navigates back; otherwise it opens a details popup. Buy-slot clicks open the purchase popup. All
 * listeners are attached in OnEnable and removed in OnDisable.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.BuySlot;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using UnityEngine;

namespace Minonix.Client.Gui.Views.SelectChampion.CircleList
{
    public class CircleChampionSelector : MonoBehaviour
    {
        [SerializeField]
        private ChampionCircleList _championCircleList;
        [SerializeField]
        private tk2dUIItem _leftBtn;
        [SerializeField]
        private tk2dUIItem _rightBtn;
        [SerializeField]
        private bool _isDeck; //means in Decks Mode
        public Action OnBuySlotAction;

        public void Initialize(List<ChampionListItemData> championsSlot)
        {
            _championCircleList.InitializeList(championsSlot);
            // Only a stub count of exactly two locks the list. Two stubs disable scrolling and
            // hide the arrows, while one or three stubs leave them working.
            var stubCount = championsSlot.Count(t => t.IsStub);
            _championCircleList.ScrollByFinger = stubCount == 2 ? false : true;

            _leftBtn.gameObject.SetActive(stubCount == 2 ? false : true);
            _rightBtn.gameObject.SetActive(stubCount == 2 ? false : true);
        }

        public GameChampion SelectedChampion
        {
            // Reads the centre item's data, which can give null for a locked or empty slot.
            get { return _championCircleList.GetCentralItemData().Champion; }
        }

        private void OnItemClick(GameChampion gameChampion)
        {
            if (_isDeck)
            {
                // SelectCurrentChampion is called only when the base id differs from the current
                // champion's. A null champion still navigates back.
                if (gameChampion != null &&
                    gameChampion.BaseId != App.Instance.UserInfo.UserChampions.CurrentChampion.BaseId)
                {
                    App.Instance.UserInfo.UserChampions.SelectCurrentChampion(gameChampion.BaseId);
                }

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

        private void OnEnable()
        {
            _leftBtn.OnClick += LeftBtnOnOnClick;
            _rightBtn.OnClick += RightBtnOnOnClick;

            // Both arrow sprites are reset to opaque white each time the selector is enabled.
            _leftBtn.GetComponentInChildren<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
            _rightBtn.GetComponentInChildren<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);

            // These signals belong to the list and are shared by all of its items, so one listener
            // covers every card.
            _championCircleList.OnItemClickSignal.AddListener(OnItemClick);
            _championCircleList.OnBuySlotSignal.AddListener(OnBuySlotClick);
        }

        public void OnDisable()
        {
            _leftBtn.OnClick -= LeftBtnOnOnClick;
            _rightBtn.OnClick -= RightBtnOnOnClick;

            _championCircleList.OnItemClickSignal.RemoveListener(OnItemClick);
            _championCircleList.OnBuySlotSignal.RemoveListener(OnBuySlotClick);
        }

        private void RightBtnOnOnClick()
        {
            // The right arrow moves to the next content.
            _championCircleList.NextContent();
        }

        private void LeftBtnOnOnClick()
        {
            // The left arrow moves to the previous content.
            _championCircleList.LastContent();
        }
    }
}
