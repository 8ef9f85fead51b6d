/*
 * Restores earlier purchases through Unity IAP's Apple extension. It turns the boolean outcome
 * into the listener's success or failure callback. The extension provider is fixed at
 * construction.
 */
using Minonix.Client.Store;
using UnityEngine.Purchasing;

namespace Minonix.Client.Scripts.Store
{
    public class ApplePurchaseRestorer : IPurchaseRestorer
    {
        private readonly IExtensionProvider _extensionProvider;

        public ApplePurchaseRestorer(IExtensionProvider extensionProvider)
        {
            _extensionProvider = extensionProvider;
        }

        public void RestorePurchases(IRestorePurchaseListener listener)
        {
            // The extension is looked up on each call rather than cached.
            IAppleExtensions appleExtensions = _extensionProvider.GetExtension<IAppleExtensions>();
            appleExtensions.RestoreTransactions(
                (result) =>
                {
                    // Each callback invocation triggers exactly one of the two listener methods.
                    if (result)
                    {
                        listener.PurchaseRestored();
                    }
                    else
                    {
                        listener.RestorePurchaseFailed();
                    }
                });
        }
    }
}
