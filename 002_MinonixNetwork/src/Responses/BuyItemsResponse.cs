/*
 * Carries no data; only the BuyItems event code is sent.
 */
namespace Minonix.Network.Responses
{
    public class BuyItemsResponse : ResponseBase
    {

        public override int Event
        {
            get { return Events.BuyItems; }
        }
    }
}
