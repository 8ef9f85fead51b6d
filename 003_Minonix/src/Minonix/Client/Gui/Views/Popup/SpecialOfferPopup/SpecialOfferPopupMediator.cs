/*
 * Connects the special offer popup to purchasing and to offer updates. When the view raises
 * BuyPersonalPackSignal, the pack is bought through MarketService. The popup closes on success or
 * on failure, and a failure also opens a PurchaseCompletePopup. While the component is enabled it
 * listens for ActiveOfferUpdated and closes the popup if it is showing.
 */
using strange.extensions.mediation.impl;
using JetBrains.Annotations;
using UnityEngine;
using Minonix.Client.Common.ModelsExt;
using Minonix.Client.Core;
using Minonix.Client.Core.AsyncToken;
using LogType = Minonix.Core.Logger.LogType;
using Minonix.Client.Core.Market;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Market.Items;
using Minonix.Client.Network;
using Minonix.Client.Store;
using Minonix.Utils.Logger;
using Motor.Model;
using Motor.Protocol.Messages;

namespace Minonix.Client.Gui.Views.Popup.SpecialOfferPopup
{
    public class SpecialOfferPopupMediator : Mediator
    {
        [UsedImplicitly]
        [Inject]
        public IViewManager ViewManager { get; private set; }

        [Inject]
        public SpecialOfferPopupView View { get; set; }

        [UsedImplicitly]
        [Inject]
        public IMarketService MarketService { get; private set; }

        [Inject]
        public IApp App { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            // Paired with RemoveListener in OnRemove, so BuyPack runs on buy clicks only while the
            // mediator is registered.
            View.BuyPersonalPackSignal.AddListener(BuyPack);
        }

        public override void OnRemove()
        {
            View.BuyPersonalPackSignal.RemoveListener(BuyPack);

            base.OnRemove();
        }

        [UsedImplicitly]
        private void OnEnable()
        {
            // Subscribes through NetworkManager.Instance only while the component is enabled, and
            // OnDisable undoes it.
            NetworkManager.Instance.OfferManager.ActiveOfferUpdated += OnActiveOfferUpdated;
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            // Unsubscribing is skipped when the singleton or its OfferManager is null, so
            // disabling during teardown cannot throw on the null access.
            if (MonoSingleton<NetworkManager>.Instance == null
                || MonoSingleton<NetworkManager>.Instance.OfferManager == null)
            {
                return;
            }

            MonoSingleton<NetworkManager>.Instance.OfferManager.ActiveOfferUpdated -= OnActiveOfferUpdated;
        }

        private void OnActiveOfferUpdated(ActiveOffer activeOffer)
        {
            // Any update closes the popup, whatever offer it carries, but only while the view is
            // showing.
            if (View.IsActiveNow == false)
            {
                return;
            }

            View.Close();
        }

        private void BuyPack(ActiveOffer offer, PersonalPack personalPack)
        {
            // The price comes from the pack itself. Only dollar-priced packs are bought here; any
            // other price type closes the popup without a purchase.
            var dollarsPrice = personalPack.GetPrice() as DollarsPrice;

            if (dollarsPrice == null)
            {
                View.Close();
                return;
            }
            
            // The purchase is asynchronous, and the popup stays open until one of the callbacks
            // below closes it.
            MarketService.Buy(new Real(personalPack), new Responder(OnBuyPackSuccess, OnBuyPackFail));
        }

        private void OnBuyPackSuccess(object response)
        {
            // A response that is not a UserReward is ignored, but the popup still closes.
            var userReward = response as UserReward;
            if (userReward != null)
            {
                App.UserInfo.ApplyReward(userReward);
            }
            View.Close();
        }

        private void OnBuyPackFail(object response)
        {
            LogService.Error(this, LogType.Store, "Failed to buy special offer: {0}", response);
            // The player sees the failure in a separate popup with Success false, and then this
            // one closes.
            ViewManager.AddView("PurchaseCompletePopup", new PurchaseCompletePopupVo
            {
                Success = false
            });
            View.Close();
        }
    }
}
