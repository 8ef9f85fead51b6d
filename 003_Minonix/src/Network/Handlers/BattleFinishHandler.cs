/*
 * Receives battle finish responses; Process has an empty body, so they change nothing.
 */
using Minonix.Network.Responses;

namespace Network.Handlers
{
    public class BattleFinishHandler : Minonix.Client.Network.BaseHandler<BattleFinishResponse>
    {
        protected override void Process(BattleFinishResponse message)
        {

        }
    }
}
