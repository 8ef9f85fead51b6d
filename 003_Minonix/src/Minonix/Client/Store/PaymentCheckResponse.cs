/*
 * Plain data holder with settable properties describing the result of a payment check.
 */
namespace Minonix.Client.Store
{
    internal class PaymentCheckResponse
    {
        public string @event { get; set; }

        public PaymentCheckStatus status { get; set; }

        public bool test { get; set; }

        public int errorId { get; set; }

        public string orderId { get; set; }
    }
}
