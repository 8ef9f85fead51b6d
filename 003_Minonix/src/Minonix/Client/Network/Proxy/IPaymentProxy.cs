/*
 * Disposable proxy for completing or rolling back a purchase transaction. Each call takes the
 * transaction id, currency, amount and time, and reports through a success or a failure callback.
 */
namespace Minonix.Client.Network.Proxy
{
	#region Imports
	using System;
	using Motor.Protocol.Messages;

	#endregion

	public interface IPaymentProxy : IDisposable
	{
		void CompleteTransaction(int id, string currency, double amount, TimeSpan time, string receipt,
		                         Action<CompletePurchaseSuccess> succeed, Action<CompletePurchaseFail> failed);

		void RollbackTransaction(int id, string currency, double amount, TimeSpan time, Motor.Shared.Enums.PurchaseStatus status,
		                         Action<RollbackPurchaseSuccess> succeed, Action<RollbackPurchaseFail> failed);
	}
}
