/*
 * Shows the shop's product list and turns item clicks into BuyProductButtonClickedSignal. Screen
 * parameters decide what LoadData shows: the first selects a MarketItemType to filter by, and the
 * optional second sets NotEnoughResourcesActionType. A click unsubscribes the click handler and
 * disables the buy buttons. OnCompleteBuy, called by the mediator when a purchase ends, restores
 * both, so one purchase runs at a time.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Hud;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Market;
using Minonix.Client.Market.BuySuccessActions;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Minonix.Client.Store;
using JetBrains.Annotations;
using Motor.Model;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens
{
    public class ShopScreenView : ScreenBase
    {
        [SerializeField] private ProductsListView _productsListView;

        internal Signal<CommonPack> BuyProductButtonClickedSignal = new Signal<CommonPack>();

        [UsedImplicitly]
        [Inject]
        public SendStatisticEventSignal SendStatisticEventSignal { get; set; }

        /// <summary>
        /// Read by the mediator after a gem-paid purchase; set only when screen parameters are
        /// present.
        /// </summary>
        public NotEnoughResourcesActionType NotEnoughResourcesActionType { get; set; }

        private IEnumerable<CommonPack> _products;

        public override string GetTitle()
        {
            return "SHOP";
        }

        public override void OnLoad(Action onComplete = null)
        {
            base.OnLoad(onComplete);
            WindowView.Instance.TitleKey = "window_shop_title";
            WindowView.Instance.Show(true);
        }

        public override void OnUnload(Action onComplete = null)
        {
            base.OnUnload(onComplete);
            WindowView.Instance.Hide();
            // Clearing the parameters makes the next LoadData show the full, unfiltered list
            // unless new parameters are set.
            Parametrs = null;
        }

        /// <summary>
        /// Pairs with BuyProductButtonClickedHandler, which removed this subscription and disabled
        /// the buttons.
        /// </summary>
        public void OnCompleteBuy()
        {
            _productsListView.ItemClicked += BuyProductButtonClickedHandler;
            _productsListView.EnableBuyButtons(true);
        }

        public void LoadData(IEnumerable<CommonPack> products)
        {
            _products = products;

            if (Parametrs != null)
            {
                MarketItemType shopTypeToLoad = (MarketItemType) Parametrs[0];

                // Any failure to read the second parameter, such as a missing element or a value
                // that cannot be cast, falls back to Nothing.
                try
                {
                    NotEnoughResourcesActionType = (NotEnoughResourcesActionType)Parametrs[1];
                }
                catch (Exception)
                {
                    NotEnoughResourcesActionType = NotEnoughResourcesActionType.Nothing;
                }                

                var paymentTypes = new List<CommonPack>();

                foreach (var product in _products)
                {
                    var itemType = product.GetPaymentItemType();
                    // Keeps only products whose payment item type equals the requested one; a
                    // product whose type is null is never kept.
                    if (itemType == shopTypeToLoad && itemType != null)
                    {
                        paymentTypes.Add(product);
                    }
                }

                _productsListView.Init(paymentTypes);

                // Coins and gems banks are reported with "1". Any other filtered type is reported
                // as OpenCoinsBank with "2".
                if (shopTypeToLoad == MarketItemType.Coins)
                {
                    SendStatisticEventSignal.Dispatch(StatisticsEventType.OpenCoinsBank, "1");
                }
                else if (shopTypeToLoad == MarketItemType.Gems)
                {
                    SendStatisticEventSignal.Dispatch(StatisticsEventType.OpenGemsBank, "1");
                }
                else
                {
                    SendStatisticEventSignal.Dispatch(StatisticsEventType.OpenCoinsBank, "2");
                }
            }
            else
            {
                _productsListView.Init(_products);
            }
        }

        /// <summary>
        /// Rebuilds the list from the cached products, reapplying any current parameters; does
        /// nothing before the first LoadData.
        /// </summary>
        internal override void UpdateScreen()
        {
            if (_products != null)
            {
                LoadData(_products);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _productsListView.ItemClicked += BuyProductButtonClickedHandler;
        }

        protected override void OnDestroy()
        {
            _productsListView.ItemClicked -= BuyProductButtonClickedHandler;
            base.OnDestroy();
        }

        private void BuyProductButtonClickedHandler(ProductItem productItem)
        {
            _productsListView.ItemClicked -= BuyProductButtonClickedHandler;
            _productsListView.EnableBuyButtons(false);
            BuyProductButtonClickedSignal.Dispatch(productItem.Product);
        }
    }
}
