/*
 * Carries Energy and Gems counts under the EnergyCost code.
 */
namespace Minonix.Network.Responses
{
    public class EnergyCostResponse : ResponseBase
    {
        public override int Event
        {
            get { return Events.EnergyCost; }
        }

        public int Energy { get; set; }

        public int Gems { get; set; }
    }
}
