/*
 * Command that gathers store product ids from payment settings and starts the purchase service,
 * acting itself as the service's listener. Both listener callbacks log the outcome and then
 * release the command, ending its retained lifetime.
 */
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Core;
using Minonix.Client.Core.Store;
using Minonix.Client.Core.Store.Products;
using Minonix.Client.Store;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Model;
using strange.extensions.command.impl;

namespace Minonix.Client.Store.Commands
{
    public sealed class InitializePurchaseServiceCommand : Command, IPurchaseServiceListener
    {
        [Inject, UsedImplicitly]
        public ISettings Settings { get; private set; }

        [Inject, UsedImplicitly]
        public IPurchaseService PurchaseService { get; private set; }

        public override void Execute()
        {
            // Without Retain the command would be released when Execute returns, before the
            // asynchronous initialization reports back through Initialized or
            // InitializationFailed.
            Retain();

            var infos = new List<IProductInfo>();

            LogService.Log(this, LogType.Store, "Initialize purchase service");

            // Only common packs priced in dollars become products, each registered as consumable.
            // A common pack with any other price type is skipped, as is every non-common pack.
            foreach (var pack in Settings.Payments.Values.OfType<CommonPack>())
            {
                var dollarsPrice = pack.Price as DollarsPrice;
                if (dollarsPrice == null)
                {
                    continue;
                }

                infos.Add(new ProductInfo(dollarsPrice.ProductId, ProductType.Consumable));
            }

            PurchaseService.Initialize(infos, this);
        }

        public void Initialized(List<IProduct> products)
        {
            LogService.Log(this, LogType.Store, "Initialize purchase service succeed: {0}", products.Count);

            Release();
        }

        public void InitializationFailed(string reason)
        {
            LogService.Error(this, LogType.Store, "Initialize purchase service failed: {0}", reason);

            Release();
        }
    }
}
