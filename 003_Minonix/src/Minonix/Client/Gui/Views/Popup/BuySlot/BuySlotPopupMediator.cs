/*
 * Handles the buy-slot popup's purchase request. It first checks the gem balance locally and, if
 * it is short, closes the popup and opens the not-enough-resources popup. Otherwise it asks the
 * data service to buy the slot. Success runs the caller's callback and closes. Failure logs the
 * reason and closes, and reopens the not-enough-resources popup when the server reports too few
 * gems.
 */
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Utils.Logger;
using Motor.Protocol.Messages;
using strange.extensions.mediation.impl;
using Minonix.Core.Logger;

namespace Minonix.Client.Gui.Views.Popup.BuySlot
{
    public class BuySlotPopupMediator : Mediator
    {
        [Inject]
        public BuySlotPopup View { get; set; }

        [Inject]
        public IViewManager ViewManager { get; set; }

        [Inject]
        public IDataService DataService { get; set; }

        [Inject]
        public IApp App { get; set; }

        public override void OnRegister()
        {
            View.BuySlotSignal.AddListener(BuySlotHandler);
        }

        public override void OnRemove()
        {
            View.BuySlotSignal.RemoveListener(BuySlotHandler);
        }

        private void BuySlotHandler()
        {
            // The local check avoids a server request when the wallet already holds fewer gems
            // than the slot costs.
            if (App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Gems) < View.Data.SlotCost)
            {
                View.Close();
                var buySuccessActionVO = new NotEnoughResourcesVO
                {
                    Type = NotEnoughResources.NotEnoughResourcesType.Gems,
                    NotEnoughResourcesActionType = Minonix.Client.Market.BuySuccessActions.NotEnoughResourcesActionType.BuySlotAction
                };

                ViewManager.AddView("NotEnoughResourcesPopup", buySuccessActionVO);
            }
            else
            {
                // The outcome arrives later through OnBuySlotSuccess or OnBuySlotFail.
                DataService.BuyChampionSlot(View.Data.SlotCost, OnBuySlotSuccess, OnBuySlotFail);
            }
        }

        private void OnBuySlotSuccess()
        {
            if (View.Data.CallbackAction != null)
            {
                // The callback runs while the popup is still open. It closes afterwards.
                View.Data.CallbackAction();
            }
            
            View.Close();
        }

        private void OnBuySlotFail(BuyChampionSlotFail.FailedReason reason)
        {
            LogService.Error(this, LogType.Network, "Upgraded unit failed: {0}", reason);
            View.Close();

            // The server can still refuse for lack of gems, for example if the balance changed.
            // Only that reason leads to the resources popup. Other reasons just close.
            if (reason == BuyChampionSlotFail.FailedReason.NotEnoughGems)
            {
                var buySuccessActionVO = new NotEnoughResourcesVO
                {
                    Type = NotEnoughResources.NotEnoughResourcesType.Gems,
                    NotEnoughResourcesActionType = Minonix.Client.Market.BuySuccessActions.NotEnoughResourcesActionType.BuySlotAction
                };

                ViewManager.AddView("NotEnoughResourcesPopup", buySuccessActionVO);
            }
        }
    }
}
