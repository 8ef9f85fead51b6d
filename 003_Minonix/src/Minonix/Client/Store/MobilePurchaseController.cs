/*
 * Bridges the game's purchase interfaces to Unity IAP. Initialize registers every product info
 * with the configuration builder and starts Unity purchasing with this object as store listener.
 * OnInitialized then stores the controller and extensions, wraps each store product with its
 * matching info and localized metadata, reports the list to the service listener and tries a
 * restore. Buy records the listener and starts a store purchase. ProcessPurchase hands the receipt
 * to that listener and leaves the transaction pending until Complete confirms it.
 */
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Core.Store;
using Minonix.Client.Core.Store.Products;
using Minonix.Client.Store.Products;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using UnityEngine.Purchasing;

namespace Minonix.Client.Store
{
    public class MobilePurchaseController : IPurchaseController, IStoreListener, IRestorePurchaseListener
    {
        private IStoreController _storeController;
        private IExtensionProvider _storeExtensionProvider;
        private IPurchaseRestorer _purchaseRestorer;
        private IPurchaseServiceListener _serviceListener;
        /// <summary>
        /// Listener from the latest Buy call that got past the initialization check. It stays set
        /// afterwards, so every later store callback goes to it.
        /// </summary>
        private IPurchaseListener _purchaseListener;
        /// <summary>
        /// Built in OnInitialized, so GetProduct and the store callbacks need initialization to
        /// have finished.
        /// </summary>
        private List<IProduct> _products;
        private IList<IProductInfo> _productInfos;

        /// <summary>
        /// True only after OnInitialized has stored both the controller and the extension provider.
        /// </summary>
        public bool Initialized
        {
            get { return _storeController != null && _storeExtensionProvider != null; }
        }

        public void Initialize(IList<IProductInfo> productInfos, IPurchaseServiceListener listener)
        {
            _serviceListener = listener;
            _productInfos = productInfos;

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            foreach (var product in productInfos)
            {
                builder.AddProduct(product.Id, product.Type.ToUnityProductType());
            }

            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// Does nothing when no restorer is set; otherwise this object receives the outcome, whose
        /// handlers are empty.
        /// </summary>
        public void RestorePurchases()
        {
            if (_purchaseRestorer == null)
            {
                return;
            }

            _purchaseRestorer.RestorePurchases(this);
        }

        public void Buy(string productId, IPurchaseListener listener)
        {
            // Early exits report through the listener passed in. For example, an unknown id yields
            // PurchaseUnavailable with a null product.
            if (!Initialized)
            {
                listener.PurchaseUnavailable(null, "Purchase service uninitialized.");
                return;
            }

            // Stored before the product checks, so even a Buy rejected for its product replaces
            // the listener that later callbacks use.
            _purchaseListener = listener;

            var unityProduct = _storeController.products.WithID(productId);
            if (unityProduct == null)
            {
                listener.PurchaseUnavailable(null, "Product is null.");
                return;
            }

            if (!unityProduct.availableToPurchase)
            {
                listener.PurchaseUnavailable(GetProduct(productId), "Product is unavailable for buy.");
                return;
            }

            var product = _products.Find((p) => p.Info.Id == unityProduct.definition.id);

            // PurchaseStarted fires before the store purchase begins; the result arrives later
            // through ProcessPurchase or OnPurchaseFailed.
            listener.PurchaseStarted(product);

            _storeController.InitiatePurchase(unityProduct);
        }

        public void Buy(IProduct product, IPurchaseListener listener)
        {
            Buy(product.Info.Id, listener);
        }

        /// <summary>
        /// Confirms a purchase left pending by ProcessPurchase. It runs the same checks as Buy but
        /// reports failures to the stored listener, and only when one exists.
        /// </summary>
        public void Complete(string productId)
        {
            if (!Initialized)
            {
                if (_purchaseListener != null)
                {
                    _purchaseListener.PurchaseUnavailable(null, "Purchase service uninitialized.");
                }
                return;
            }

            var unityProduct = _storeController.products.WithID(productId);
            if (unityProduct == null)
            {
                if (_purchaseListener != null)
                {
                    _purchaseListener.PurchaseUnavailable(null, "Purchase service uninitialized.");
                }
                return;
            }

            if (!unityProduct.availableToPurchase)
            {
                if (_purchaseListener != null)
                {
                    _purchaseListener.PurchaseUnavailable(GetProduct(productId), "Product is unavailable for buy.");
                }
                return;
            }

            _storeController.ConfirmPendingPurchase(unityProduct);
        }

        public void Complete(IProduct product)
        {
            Complete(product.Info.Id);
        }

        public IProduct GetProduct(string productId)
        {
            return _products.Find(p => p.Info.Id == productId);
        }

        #region IStoreListener

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _storeController = controller;
            _storeExtensionProvider = extensions;
            _products = new List<IProduct>();

            // Each store product is paired with the info of the same id through First, which
            // throws when none matches.
            foreach (var product in _storeController.products.all)
            {
                _products.Add(new global::Minonix.Client.Core.Store.Products.Product(
                    _productInfos.First((p) => p.Id == product.definition.id),
                    new UnityPurchasingProductMetadata(product.metadata)));
            }

            _serviceListener.Initialized(_products);

            // A restore is attempted right after the product list is reported.
            RestorePurchases();
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            _serviceListener.InitializationFailed(error.ToString());
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            var product = _products.Find((p) => p.Info.Id == args.purchasedProduct.definition.id);

            // With no listener, nothing is reported and the transaction stays pending.
            if (_purchaseListener == null)
            {
                return PurchaseProcessingResult.Pending;
            }

            // The receipt is copied onto the game product before the listener sees it.
            if (_storeController.products.all.Contains(args.purchasedProduct))
            {
                product.Receipt = args.purchasedProduct.receipt;
                _purchaseListener.PurchaseCompleted(product);
            }
            else
            {
                _purchaseListener.PurchaseCancelled(product,
                    "Couldn't find item with id: " + args.purchasedProduct.definition.id);
            }

            // Always Pending: the store keeps the transaction open until Complete calls
            // ConfirmPendingPurchase.
            return PurchaseProcessingResult.Pending;
        }

        public void OnPurchaseFailed(UnityEngine.Purchasing.Product unityProduct, PurchaseFailureReason failureReason)
        {
            var product = _products.Find((p) => p.Info.Id == unityProduct.definition.id);

            if (_purchaseListener != null)
            {
                _purchaseListener.PurchaseCancelled(product, failureReason.ToString());
            }
        }

        #endregion

        #region IRestorePurchaseListener

        /// <summary>
        /// Restore outcomes are received and ignored.
        /// </summary>
        public void PurchaseRestored()
        {
        }

        public void RestorePurchaseFailed()
        {
        }

        #endregion
    }
}
