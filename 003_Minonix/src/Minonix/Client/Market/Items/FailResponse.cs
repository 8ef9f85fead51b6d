namespace Minonix.Client.Market.Items
{
    /// <summary>
    /// Why a purchase failed, handed to the responder's failed callback.
    /// </summary>
    public class FailResponse
    {
        public enum FailReason
        {
            PurchaseUnavailable,
            PurchaseCancelled,
            ServerFailed
        }

        public FailResponse(FailReason reason, string message)
        {
            Reason = reason;
            Message = message;
        }

        public FailReason Reason { get; private set; }

        public string Message { get; private set; }

        public override string ToString()
        {
            return Reason + ": " + Message;
        }
    }
}
