/*
 * Request with no fields; its attribute and its Event property both carry Events.UserPing.
 */
using Indigo.Network.Shared;
using Minonix.Network;

namespace Minonix.Network.Requests
{
	[NetworkEvent(Events.UserPing)]
    public class UserPingRequest : IRequest
    {
        public int Event { get { return Events.UserPing; } }
    }
}
