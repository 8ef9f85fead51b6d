/*
 * Carries the InternalTransactionId that BeginTransactionResponse returned, plus a separate
 * TransactionId, a result value and a deposit amount with its currency string.
 */
using Minonix.Common.Types;
using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
    [NetworkEvent(Events.CompleteTransaction)]
    public class CompleteTransactionRequest : IRequest
    {
        public int Event
        {
            get { return Events.CompleteTransaction; }
        }

        public string InternalTransactionId { get; set; }
        public string TransactionId { get; set; }
        public TransactionResultType Result { get; set; }
        /// <summary>
        /// The deposit amount is a double and the currency a free string, so neither is constrained
        /// by this type.
        /// </summary>
        public double DepositAmount { get; set; }
        public string Currency { get; set; }
    }
}
