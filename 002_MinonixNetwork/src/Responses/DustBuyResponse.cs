/*
 * Carries one BoughtDust count under the DustBuy code.
 */
namespace Minonix.Network.Responses
{
    public class DustBuyResponse : ResponseBase
    {
        public override int Event
        {
            get { return Events.DustBuy; }
        }

        public int BoughtDust { get; set; }
    }
}
