using System;
using Minonix.Client.Core.Market;
using Minonix.Client.Core.Store;
using Minonix.Client.Core.Store.Products;
using Minonix.Client.Market.Items;
using Minonix.Client.Network;
using Minonix.Client.Store;
using Motor.Model;
using Motor.Shared.Enums;

namespace Minonix.Client.Market.BuyStrategies
{
    /// <summary>
    /// Buys a pack with real money: the store takes the payment, the server checks the receipt and
    /// gives the reward, and only then is the store purchase completed. A purchase the store does
    /// not pay fails, and a cancelled one is rolled back on the server.
    /// </summary>
    public class RealBuyStrategy : BuyStrategy, IPurchaseListener
    {
        private readonly IPurchaseService _purchaseService;
        private MarketPack _pack;
        private DateTime _startTime;

        public RealBuyStrategy(IPurchaseService purchaseService)
        {
            _purchaseService = purchaseService;
        }

        protected override void OnBuy(IMarketItem marketItem)
        {
            _pack = ((Real)marketItem).Pack;
            _startTime = DateTime.UtcNow;

            var productId = _pack.GetProductId();
            if (productId == null)
            {
                Failed(new FailResponse(FailResponse.FailReason.PurchaseUnavailable, "The pack has no store product."));
                return;
            }

            _purchaseService.Buy(productId, this);
        }

        public void PurchaseStarted(IProduct product)
        {
            _startTime = DateTime.UtcNow;
        }

        public void PurchaseCompleted(IProduct product)
        {
            NetworkManager.Instance.CompleteTransactionAttempt(_pack.Id, product.Metadata.IsoCurrencyCode,
                product.Metadata.LocalizedPrice, DateTime.UtcNow - _startTime, product.Receipt,
                succeed =>
                {
                    _purchaseService.Complete(product);
                    Succeed(succeed.Reward);
                },
                failed => Failed(new FailResponse(FailResponse.FailReason.ServerFailed, failed.Reason.ToString())));
        }

        public void PurchaseCancelled(IProduct product, string reason)
        {
            if (product != null)
            {
                NetworkManager.Instance.RollbackTransactionAttempt(_pack.Id, product.Metadata.IsoCurrencyCode,
                    product.Metadata.LocalizedPrice, DateTime.UtcNow - _startTime, PurchaseStatus.Cancel,
                    succeed => { }, failed => { });
            }

            Failed(new FailResponse(FailResponse.FailReason.PurchaseCancelled, reason));
        }

        public void PurchaseUnavailable(IProduct product, string reason)
        {
            Failed(new FailResponse(FailResponse.FailReason.PurchaseUnavailable, reason));
        }
    }
}
