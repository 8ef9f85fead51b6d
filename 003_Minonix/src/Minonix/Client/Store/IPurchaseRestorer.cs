/*
 * Restores purchases and reports the outcome to a listener's restored or failed method.
 */
using UnityEngine;

namespace Minonix.Client.Store
{
	public interface IPurchaseRestorer
	{
		void RestorePurchases(IRestorePurchaseListener listener);
	}
	
	public interface IRestorePurchaseListener
	{
		void PurchaseRestored();

		void RestorePurchaseFailed();
	}
}
