/*
 * Carries out shop purchases chosen on ShopScreenView. When the view asks for data, the payment
 * packs from settings are passed to it. When a pack is clicked, BuyProduct routes by market type:
 * gem packs are bought for real money through PurchaseItem, while coin, dust and energy packs are
 * paid in gems after a wallet check. Results update the wallet or apply a reward, show a popup or
 * log a warning, and call View.OnCompleteBuy, which turns the view's buy buttons back on.
 */
using System;
using System.Linq;
using Minonix.Client.Common;
using Minonix.Client.Common.ModelsExt;
using Minonix.Client.Core;
using Minonix.Client.Core.AsyncToken;
using Minonix.Client.Core.Market;
using Minonix.Client.Core.Store;
using Minonix.Client.Core.Store.Products;
using Minonix.Client.Gui.Services;
using Minonix.Client.Market;
using Minonix.Client.Market.BuySuccessActions;
using Minonix.Client.Market.Items;
using Minonix.Client.Store;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Model;
using Motor.Protocol.Messages;
using Motor.Shared.Enums;
using strange.extensions.mediation.impl;
using IPurchaseService = Minonix.Client.Core.Store.IPurchaseService;
using CurrencyType = Minonix.Client.Common.Models.CurrencyType;

namespace Minonix.Client.Gui.Views.Screens
{
    public class ShopScreenMediator : Mediator
    {
        private PaymentCheckResponse _paymentCheckResponse;
        private CommonPack _marketPack;
        private IProduct _product;

        [UsedImplicitly, Inject]
        public ShopScreenView View { get; set; }

        [UsedImplicitly, Inject]
        public IMarketService MarketService { get; private set; }

        [UsedImplicitly, Inject]
        public IPurchaseService PurchaseService { get; private set; }

        [UsedImplicitly, Inject]        
        public IViewManager ViewManager { get; set; }
        
        [UsedImplicitly, Inject]
        public IApp App { get; set; }

        [UsedImplicitly, Inject]
        public ISettings Settings { get; set; }

        [UsedImplicitly, Inject]
        public SendStatisticEventSignal SendStatisticEventSignal { get; set; }

        [UsedImplicitly, Inject]
        public AddResourcesSignal AddResourcesSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.RequestDataSignal.AddListener(RequestDataHandler);
            View.BuyProductButtonClickedSignal.AddListener(BuyProduct);
        }

        public override void OnRemove()
        {
            View.RequestDataSignal.RemoveListener(RequestDataHandler);
            View.BuyProductButtonClickedSignal.RemoveListener(BuyProduct);
            base.OnRemove();
        }

        /// <summary>
        /// Success path for real-money packs, where a result that is not a UserReward counts as
        /// failure. Gems are added to the wallet only when present and not negative. The popup
        /// shows the reward's gem count, or 0 when it has none.
        /// </summary>
        private void OnBuyComplete(object result)
        {
            var userReward = result as UserReward;
            if (userReward == null)
            {
                OnBuyFail("User reward is null.");
                return;
            }

            if (userReward.Gems != null)
            {
                var coin = userReward.Gems.Value;
                if (coin >= 0)
                {
                    App.UserInfo.Wallet.AddCurrency(CurrencyType.Gems, coin);
                }
            }

            ViewManager.AddView("PurchaseCompletePopup", new Popup.PurchaseCompletePopupVo
            { 
                Success = true,
                GemsCount = userReward.Gems ?? 0
            });

            View.OnCompleteBuy();
        }

        /// <summary>
        /// Unlocks the view's buy buttons before showing the failed-purchase popup.
        /// </summary>
        private void OnBuyFail(object reason)
        {
            View.OnCompleteBuy();

            ViewManager.AddView("PurchaseCompletePopup", new Popup.PurchaseCompletePopupVo { Success = false });
        }

        /// <summary>
        /// Only the CommonPack entries of Settings.Payments are passed on; OfType drops every other
        /// payment type.
        /// </summary>
        private void RequestDataHandler()
        {
            var products = Settings.Payments.Values.OfType<CommonPack>();
            View.LoadData(products);
        }

        /// <summary>
        /// The pack is kept in _marketPack and must carry a DollarsPrice. Any other price type
        /// fails at once with the failure popup instead of reaching MarketService.
        /// </summary>
        private void PurchaseItem(CommonPack marketPack)
        {
            _marketPack = marketPack;

            var dollarsPrice = marketPack.GetPrice() as DollarsPrice;
            if (dollarsPrice == null)
            {
                OnBuyFail("Wrong market item.");
                return;
            }

            MarketService.Buy(new Real(_marketPack), new Responder(OnBuyComplete, OnBuyFail));
        }

        /// <summary>
        /// Gem packs leave through PurchaseItem. For coin, dust and energy packs the price is
        /// compared with the wallet's gems. For example, a price of 50 with 40 gems stops here with
        /// the not-enough-gems popup. Any other market type throws.
        /// </summary>
        private void BuyProduct(CommonPack marketPack)
        {
            var marketType = marketPack.MarketType;

            switch (marketType)
            {
                case MarketType.Gems:
                    PurchaseItem(marketPack);
                    return;
                case MarketType.Coins:
                case MarketType.Dust:
                case MarketType.Energy:
                    if (marketPack.GetPrice().Amount > App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Gems))
                    {
                        View.OnCompleteBuy();
                        ViewManager.AddView(
                            "NotEnoughResourcesPopup",
                            new Popup.PopupVO.NotEnoughResourcesVO { Type = Popup.NotEnoughResources.NotEnoughResourcesType.Gems });
                        return;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            
            // The success handler turns the reward into a charge. Setting reward.Gems to the price
            // times -1 (50 becomes -50) hands ApplyReward the gems spent as a negative amount.
            MarketService.Buy(new Pack(marketPack.Id), new Responder(succeed =>
            {
                var reward = succeed as UserReward;
                if (reward != null)
                {
                    reward.Gems = marketPack.GetPrice().Amount * -1;
                    App.UserInfo.ApplyReward(reward);
                }
                if (marketPack.Items != null && marketPack.Items.Count > 0)
                {
                    // The statistic type comes from the first item only: a DustGameItem gives
                    // DustPurchase, and anything else gives CoinPurchase.
                    var statisticsEventType = StatisticsEventType.CoinPurchase;
                    if (marketPack.Items[0] is DustGameItem)
                    {
                        statisticsEventType = StatisticsEventType.DustPurchase;
                    }
                    SendStatisticEventSignal.Dispatch(statisticsEventType, marketPack);
                }
                // Passes the NotEnoughResourcesActionType that the view set in LoadData from its
                // screen parameters.
                AddResourcesSignal.Dispatch(View.NotEnoughResourcesActionType);
                View.OnCompleteBuy();
            }, OnBuyPackFailed));
        }

        private void OnBuyPackSucceed(object succeed)
        {
        }

        /// <summary>
        /// Logs the failure's text and unlocks the view's buy buttons; this path shows no popup.
        /// </summary>
        private void OnBuyPackFailed(object failed)
        {
            LogService.Warning(this, LogType.Store, failed.ToString());

            View.OnCompleteBuy();
        }
    }
}
