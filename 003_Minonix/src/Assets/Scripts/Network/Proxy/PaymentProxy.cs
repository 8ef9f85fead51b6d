/*
 * Builds purchase completion and rollback requests for a package and sends each through the shared
 * client. Whichever success or fail reply comes back is passed to the caller's matching callback.
 * Both requests carry the same package, currency, amount and decision-time fields. Completion adds
 * the receipt, while rollback adds a purchase status instead.
 */
using System;

using Minonix.Client.Network.Proxy;

using Motor.Client.Network;
using Motor.Protocol.Messages;
using Motor.Shared.Enums;

namespace Assets.Scripts.Network.Proxy
{
	public class PaymentProxy : NetworkProxy, IPaymentProxy
	{
		public PaymentProxy(MotorClient client) : base(client)
		{
		}

		public void CompleteTransaction(int id, string currency, double amount, TimeSpan time, string receipt,
			Action<CompletePurchaseSuccess> succeed, Action<CompletePurchaseFail> failed)
		{
			var request = new CompletePurchase
			{
				PackageId = id,
				DepositCurrency = currency,
				DepositAmount = amount,
				DecisionTime = time,
				Receipt = receipt
			};

			// Each reply handler drops the sender argument, so only the typed message reaches the
			// caller.
			Client.SendMessage<CompletePurchaseSuccess, CompletePurchaseFail>(request, (sender, message) =>
			{
				succeed(message);
			},
			(sender, message) =>
			{
				failed(message);
			});
		}

		public void RollbackTransaction(int id, string currency, double amount, TimeSpan time, PurchaseStatus status, Action<RollbackPurchaseSuccess> succeed, Action<RollbackPurchaseFail> failed)
		{
			var request = new RollbackPurchase
			{
				PackageId = id,
				DepositCurrency = currency,
				DepositAmount = amount,
				DecisionTime = time,
				Status = status
			};

			Client.SendMessage<RollbackPurchaseSuccess, RollbackPurchaseFail>(request, (sender, message) =>
			{
				succeed(message);
			},
			(sender, message) =>
			{
				failed(message);
			});
		}
	}
}
