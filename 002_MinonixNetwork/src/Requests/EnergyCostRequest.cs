/*
 * Carries an energy amount under the EnergyCost code; EnergyCostResponse answers with Energy and
 * Gems counts.
 */
using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
    [NetworkEvent(Events.EnergyCost)]
    public class EnergyCostRequest : IRequest
    {
        public int Event
        {
            get { return Events.EnergyCost; }
        }

        public int EnergyAmount { get; set; }
    }
}
