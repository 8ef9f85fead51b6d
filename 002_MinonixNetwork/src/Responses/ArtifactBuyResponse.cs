/*
 * Carries an artifact id and an amount under the ArtifactBuy code.
 */
namespace Minonix.Network.Responses
{
    public class ArtifactBuyResponse : ResponseBase
    {
        public override int Event
        {
            get { return Events.ArtifactBuy; }
        }

        public int ArtifactId { get; set; }

        public int Amount { get; set; }
    }
}
