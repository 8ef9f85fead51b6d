/*
 * Connects the obelisk screen to the obelisk service and the player's wallet. A tap on the screen
 * dispatches DrawSignal, and DrawHandler checks that the wallet holds enough of the obelisk's
 * currency before asking the proxy for a draw. OnDrawObelisk then charges the price, reports the
 * purchase to statistics and tells the view to spin and keep the result. Each failing path passes
 * null to ApplyResult so the view drops its selected obelisk. Listeners added in OnRegister are
 * removed again in OnRemove.
 */
using strange.extensions.mediation.impl;
using JetBrains.Annotations;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Scripts.Core.Services;
using Motor.Protocol.Messages;
using Motor.Shared.Enums;
using Minonix.Client.Market.BuySuccessActions;
using UnityEngine;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;

namespace Minonix.Client.Gui.Views.Screens
{
    public class ObelisksScreenMediator : Mediator
    {
        [UsedImplicitly]
        [Inject]
        public ObelisksScreenView View { get; set; }
        [UsedImplicitly]
        [Inject]
        public IObeliskProxy ObeliskProxy { get; set; }
        [UsedImplicitly]
        [Inject]
        public IViewManager ViewManager { get; set; }
        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }
        [UsedImplicitly]
        [Inject]
        public SendStatisticEventSignal SendStatisticEventSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.RequestDataSignal.AddListener(RequestDataHandler);
            View.DrawSignal.AddListener(DrawHandler);
        }

        public override void OnRemove()
        {
            View.RequestDataSignal.RemoveListener(RequestDataHandler);
            View.DrawSignal.RemoveListener(DrawHandler);
            base.OnRemove();
        }

        private void RequestDataHandler()
        {
            var obelisks = ObeliskProxy.GetObelisks();
            View.LoadData(obelisks);
        }
        private void DrawHandler(Obelisk obelisk)
        {
            // Coins obelisks read the coin balance and every other currency reads gems.
            var totalMoney = obelisk.Currency == Currency.Coins
                ? App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Coins)
                : App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Gems);
            
            // For example, a price of 300 against a balance of 250 opens the shortage popup and
            // ends the draw.
            if (totalMoney < obelisk.Price)
            {
                // The popup type is Gems for either currency.
                ViewManager.AddView("NotEnoughResourcesPopup", new NotEnoughResourcesVO
                {
                    Type = Gui.Views.Popup.NotEnoughResources.NotEnoughResourcesType.Gems,
                    NotEnoughResourcesActionType = NotEnoughResourcesActionType.Obelisk
                });
                // Clearing the view's selection here lets the player tap again after closing the
                // popup.
                View.ApplyResult(null);
                return;
            }
            
            // Promo obelisks are drawn by PromoId and others by Id, the same choice LoadData and
            // the statistics event use.
            if(obelisk.IsPromo)
            {
                // The lambda captures the tapped obelisk so the callback charges its price and
                // currency.
                ObeliskProxy.DrawObelisk(obelisk.PromoId, result => OnDrawObelisk(result, obelisk));
            }
            else
            {
                ObeliskProxy.DrawObelisk(obelisk.Id, result => OnDrawObelisk(result, obelisk));
            }
        }
        
        /// <summary>
        /// A null result ends the draw with no charge, and the view lets the player tap again.
        /// </summary>
        private void OnDrawObelisk(ObeliskDrawResult result, Obelisk obelisk)
        {
            if (result == null)
            {
                View.ApplyResult(null);
                return;
            }
            // Card identifier for the statistics event; it stays empty when the result holds none
            // of the three kinds.
            var cardIdentifier = string.Empty;
            if (result.Artifact != null)
            {
                cardIdentifier = result.Artifact.Identifier;
            }
            else if (result.Guardian != null)
            {
                cardIdentifier = result.Guardian.Identifier.ToString();
            }
            else if (result.Spell != null)
            {
                cardIdentifier = result.Spell.Identifier;
            }
            
            // Money is withdrawn only after the service returns a result, using the same currency
            // choice as the balance check.
            App.UserInfo.Wallet.WithdrawCurrency(obelisk.Currency == Currency.Coins ?
                    CurrencyType.Coins : CurrencyType.Gems, obelisk.Price);
            
            // Event arguments are the card identifier, then the promo id or plain id as a string.
            SendStatisticEventSignal.Dispatch(StatisticsEventType.ObeliskBuy, new object[] { cardIdentifier, 
                                              obelisk.IsPromo ? obelisk.PromoId.ToString() : obelisk.Id.ToString() });
            // Spin runs before ApplyResult; the view's stop logic then needs both the selected
            // obelisk and this result.
            View.StartSpin();
            View.ApplyResult(result);
        }
    }
}
