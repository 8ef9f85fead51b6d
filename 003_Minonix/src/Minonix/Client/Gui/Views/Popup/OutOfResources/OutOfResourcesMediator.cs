/*
 * Drives the out-of-resources popup. It listens to the popup's buy, product-selection and close
 * signals, checks the player's gem balance and sends purchases to the market service. On success
 * it credits the wallet or artifacts and runs the follow-up stored in the popup's data. For gems
 * and coins, the popup asks for a product through SelectProductForBuySignal; GetProductHandler
 * stores the chosen pack in _marketPack and hands it back, and the later buy click reuses that
 * pack. Dust and artifact purchases read their amounts and prices from the popup's
 * OutOfResourcesVO, and their successful paths end in OnCompleteBuy.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Core.AsyncToken;
using Minonix.Client.Core.Market;
using Minonix.Client.Core.Store.Products;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.NotEnoughResources;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Views.Popup.StartMission;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Market.BuySuccessActions;
using Minonix.Client.Market.Items;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Minonix.Client.Store;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Model;
using Scripts.Core.Services;
using Statics;
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views.Popup.OutOfResources
{
    public class OutOfResourcesMediator : Mediator
    {
        /// <summary>
        /// Pack chosen by GetProductHandler. BuyCoins and BuyGems read it, so a product selection
        /// must have set it before the buy click for those two types.
        /// </summary>
        private CommonPack _marketPack;
        private IProduct _product;

        [UsedImplicitly][Inject]
        public IApp App { get; private set; }

        [UsedImplicitly][Inject]
        public ISettings Settings { get; private set; }

        [UsedImplicitly][Inject]
        public IViewManager ViewManager { get; private set; }

        [UsedImplicitly][Inject]
        public OutOfResourcesPopup View { get; private set; }

        [UsedImplicitly][Inject]
        public INavigationService NavigationService { get; private set; }

        [UsedImplicitly][Inject]
        public IPurchaseProxy PurchaseProxy { get; private set; }

        [UsedImplicitly][Inject]
        public IMissionProxy MissionProxy { get; private set; }

        [UsedImplicitly][Inject]
        public SendStatisticEventSignal SendStatisticEventSignal { get; private set; }

        [UsedImplicitly][Inject]
        public IMarketService MarketService { get; private set; }

        [Inject][UsedImplicitly]
        public ILoadMissionCommand LoadMissionCommand { get; private set; }

        public OutOfResourcesMediator()
        {
        }

        /// <summary>
        /// Subscribes to the view's three signals. OnRemove drops the same three handlers, so a
        /// removed mediator receives nothing further from the view.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();

            View.BuyButtonClickSignal.AddListener(BuyButtonClickHandler);
            View.SelectProductForBuySignal.AddListener(GetProductHandler);
            View.ClosePopupSignal.AddListener(OnCloseAction);
        }

        public override void OnRemove()
        {
            View.BuyButtonClickSignal.RemoveListener(BuyButtonClickHandler);
            View.SelectProductForBuySignal.RemoveListener(GetProductHandler);
            View.ClosePopupSignal.RemoveListener(OnCloseAction);

            base.OnRemove();
        }

        /// <summary>
        /// Asks the purchase proxy for a pack covering the requested amount, passing the current
        /// gem balance. It stores the pack for the later buy click and lets the view render it.
        /// </summary>
        private void GetProductHandler(MarketItemType type, long amount)
        {
            _marketPack = PurchaseProxy.GetProductForBuy(
                type,
                amount,
                App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Gems));
            View.SetProductForBuy(type, _marketPack);
        }

        /// <summary>
        /// Routes the click by the popup's resource type. A type outside these five cases does
        /// nothing.
        /// </summary>
        private void BuyButtonClickHandler()
        {
            switch (View.Data.OutOfResourcesType)
            {
                case OutOfResourcesType.Dust:
                    BuyDust();
                    break;
                case OutOfResourcesType.Gems:
                    BuyGems();
                    break;
                case OutOfResourcesType.Coins:
                    BuyCoins();
                    break;
                case OutOfResourcesType.Artifact:
                    BuyArtifact();
                    break;
                case OutOfResourcesType.Artifacts:
                    BuyArtifacts();
                    break;
            }
        }

        /// <summary>
        /// Buys Amount copies of one artifact only when the gem balance covers the whole batch;
        /// otherwise it opens the not-enough-gems popup. Example: Amount 3 at 20 gems each needs 60
        /// gems, so a balance of 50 takes the else branch.
        /// </summary>
        private void BuyArtifact()
        {
            var curArtifactCost = View.Data.Artifact.BuyPriceInGems;
            if (App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Gems) >= View.Data.Amount * curArtifactCost)
            {
                SendStatisticEventSignal.Dispatch(StatisticsEventType.GetArtifactForEvolve,
                    View.Data.CardIdForUpgrade, View.Data.Artifact.Id, View.Data.Amount);
                // Amount is a long and is narrowed to int for the market item.
                MarketService.Buy(new Minonix.Client.Market.Items.Artifact(View.Data.Artifact.Id, (int) View.Data.Amount),
                    new Responder(OnBuyArtifactSucceed, OnBuyArtifactFailed));
            }
            else
            {
                var tmpPopupVo = new NotEnoughResourcesVO
                {
                    Type = NotEnoughResourcesType.Gems,
                    NotEnoughResourcesActionType = NotEnoughResourcesActionType.BuyArtifact
                };
                ViewManager.SetView(GuiView.NotEnoughResourcesPopup.ToString(), tmpPopupVo);
            }
        }

        /// <summary>
        /// Buys the entries of ArtifactsForEvolve one per call: the loop breaks after the first
        /// Buy. OnBuyCardForEvolveSucceed then removes the bought entry and calls back here until
        /// the dictionary is empty. The balance is compared with View.Cost, the total the view
        /// summed in ShowArtifacts.
        /// </summary>
        private void BuyArtifacts()
        {
            if (App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Gems) >= View.Cost)
            {
                foreach (var artifact in View.Data.ArtifactsForEvolve)
                {
                    SendStatisticEventSignal.Dispatch(StatisticsEventType.GetArtifactForEvolve,
                        View.Data.CardIdForUpgrade, artifact.Key.Id, artifact.Value);
                    MarketService.Buy(new Minonix.Client.Market.Items.Artifact(artifact.Key.Id, artifact.Value),
                        new Responder(OnBuyCardForEvolveSucceed, OnBuyArtifactFailed));
                    break;
                }
            }
            else
            {
                var tmpPopupVo = new NotEnoughResourcesVO
                {
                    Type = NotEnoughResourcesType.Gems,
                    NotEnoughResourcesActionType = NotEnoughResourcesActionType.BuyArtifact
                };
                ViewManager.SetView(GuiView.NotEnoughResourcesPopup.ToString(), tmpPopupVo);
            }
        }

        private void OnBuyArtifactSucceed(object succeed)
        {
            // The result is read with as, so a result that is not an int-to-int dictionary reaches
            // AddArtifacts as null.
            var items = succeed as Dictionary<int, int>;
            App.UserInfo.AddArtifacts(items);

            OnCompleteBuy(null);
        }

        private void OnBuyArtifactFailed(object failed)
        {
            LogService.Warning(this, LogType.Store, failed.ToString());
        }

        /// <summary>
        /// Credits the bought artifacts, drops the matching entry from ArtifactsForEvolve, and then
        /// either buys the next entry or finishes. The hard cast throws if the result is not an
        /// int-to-int dictionary.
        /// </summary>
        private void OnBuyCardForEvolveSucceed(object success)
        {
            var item = (Dictionary<int, int>)success;
            App.UserInfo.AddArtifacts(item);

            // At most one entry is removed per response. The break right after Remove also stops
            // the Keys enumeration from continuing after the dictionary changed, which would
            // throw.
            foreach (var artifact in View.Data.ArtifactsForEvolve.Keys)
            {
                if (item.ContainsKey(artifact.Id))
                {
                    View.Data.ArtifactsForEvolve.Remove(artifact);
                    break;
                }
            }

            // Example with two entries: the first success leaves one, so BuyArtifacts runs again.
            // The second success empties the dictionary, and OnCompleteBuy runs.
            if (View.Data.ArtifactsForEvolve.Count > 0)
            {
                BuyArtifacts();
                return;
            }
            OnCompleteBuy(null);
        }

        /// <summary>
        /// Buys Amount dust when the balance covers DustCostInGems. The price is taken as given in
        /// the data, not computed from Amount here.
        /// </summary>
        private void BuyDust()
        {
            if (App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Gems) >= View.Data.DustCostInGems)
            {
                SendStatisticEventSignal.Dispatch(StatisticsEventType.GetDustForUpgrade, View.Data.CardIdForUpgrade, View.Data.Amount);
                MarketService.Buy(new Dust((int) View.Data.Amount),
                    new Responder(OnBuyDustSucceed, OnBuyDustFailed));
            }
            else
            {
                var tmpPopupVo = new NotEnoughResourcesVO
                {
                    Type = NotEnoughResourcesType.Gems,
                    NotEnoughResourcesActionType = NotEnoughResourcesActionType.BuyDust
                };
                ViewManager.SetView(GuiView.NotEnoughResourcesPopup.ToString(), tmpPopupVo);
            }
        }

        private void OnBuyDustSucceed(object succeed)
        {
            // Unboxing needs the result to be a boxed int; any other type throws
            // InvalidCastException.
            var amount = (int) succeed;
            App.UserInfo.Wallet.AddCurrency(CurrencyType.Dust, amount);

            OnCompleteBuy(null);
        }

        private void OnBuyDustFailed(object failed)
        {
            LogService.Warning(this, LogType.Store, failed.ToString());
        }

        private void BuyCoins()
        {
            // Casts the stored pack to MarketPack to get its Id, so a pack of another type throws
            // here.
            MarketService.Buy(new Pack(((MarketPack)_marketPack).Id), new Responder(OnCompleteBuy, OnBuyFail));
        }

        private void BuyGems()
        {
            MarketService.Buy(new Real(_marketPack), new Responder(OnBuyComplete, OnBuyFail));
            OnCompleteBuy(null);
        }

        private void OnBuyComplete(object result)
        {
        }

        /// <summary>
        /// Only a FailResponse whose reason is PurchaseUnavailable shows an unsuccessful
        /// purchase-complete popup. Other reasons, and results of other types, are ignored.
        /// </summary>
        private void OnBuyFail(object reason)
        {
            var response = reason as FailResponse;
            if (response != null)
            {
                if (response.Reason == FailResponse.FailReason.PurchaseUnavailable)
                {
                    ViewManager.AddView(GuiView.PurchaseCompletePopup.ToString(),
                        new PurchaseCompletePopupVo {Success = false});
                }
            }
        }

        /// <summary>
        /// Runs the data's OnCompleteBuyAction first, then the follow-up chosen by
        /// OnBuyCompleteActionType. Values without a case here do nothing further.
        /// </summary>
        private void OnCompleteBuy(object result)
        {
            if (View.Data.OnCompleteBuyAction != null)
            {
                View.Data.OnCompleteBuyAction();
            }
            switch (View.Data.OnBuyCompleteActionType)
            {
                case OnBuyCompleteActionType.DoUpgrade:
                case OnBuyCompleteActionType.DoEvolve:

                    // CallbackAction is cleared before the views are closed. If that closes this
                    // popup, OnCloseAction finds nothing to invoke, and the upgrade or evolve
                    // signal is the only follow-up.
                    View.Data.CallbackAction = null;
                    ViewManager.CloseAllViews(true);
                    var screen = NavigationService.GetScreen<UpgradeEvolveScreenView>();

                    if (View.Data.OnBuyCompleteActionType == OnBuyCompleteActionType.DoUpgrade)
                    {
                        screen.DoUpgradeSignal.Dispatch();
                    }
                    else
                    {
                        screen.DoEvolveSignal.Dispatch();
                    }
                    break;
                case OnBuyCompleteActionType.DoSpellEvolve:
                    View.Data.CallbackAction = null;
                    ViewManager.CloseAllViews(true);
                    var spellScreen = NavigationService.GetScreen<EvolveSpellScreenView>();
                    spellScreen.DoEvolveSpellSignal.Dispatch();
                    break;
                case OnBuyCompleteActionType.Null:
                    // Closing the view dispatches ClosePopupSignal, so OnCloseAction still runs
                    // CallbackAction on this path.
                    View.Close();
                    break;
            }
        }

        /// <summary>
        /// Runs through ClosePopupSignal every time the popup closes, whether after a purchase or
        /// by the player.
        /// </summary>
        private void OnCloseAction()
        {
            if (View.Data.CallbackAction != null)
            {
                View.Data.CallbackAction();
            }
        }

        private void StartMission()
        {
            if (App.PlayerChampion.UserChampion.Deck.Units.Count >= 3)
            {             
                MissionProxy.MissionStart(View.Data.MissionId, OnMissionStartdSucceed, OnMissionStartFailed, false);
            }
            else
            {
                var npVo = new NotEnoughResourcesVO
                {
                    Type = NotEnoughResourcesType.Guardians,
                    GameChampion = App.PlayerChampion
                };
                ViewManager.SetView(GuiView.NotEnoughResourcesPopup.ToString(), npVo);
            }
        }

        private void OnMissionStartdSucceed()
        {
            View.Close();
            LoadMissionCommand.Execute(View.Data.MissionId, false);
        }

        private void OnMissionStartFailed()
        {
            GlobalErrorHandler.ShowErrorInfoPopup("Try again, please!");
        }
    }
}
