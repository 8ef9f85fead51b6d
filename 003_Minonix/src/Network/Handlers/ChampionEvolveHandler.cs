/*
 * Receives unit evolve responses; Process is empty, so nothing is updated.
 */
using Minonix.Client.Network;
using Minonix.Network.Responses;

namespace Network.Handlers
{
    public class ChampionEvolveHandler : BaseHandler<UnitEvolveResponse>
    {
        protected override void Process(UnitEvolveResponse message)
        {
        }
    }
}
