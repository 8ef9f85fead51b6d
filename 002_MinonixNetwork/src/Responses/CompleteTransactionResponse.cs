/*
 * Carries one gem count under the CompleteTransaction code.
 */
namespace Minonix.Network.Responses
{
    public class CompleteTransactionResponse : ResponseBase
    {
        public override int Event
        {
            get { return Events.CompleteTransaction; }
        }

        public int Gems { get; set; }
    }
}
