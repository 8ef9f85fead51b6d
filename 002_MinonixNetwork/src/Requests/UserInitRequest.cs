/*
 * Request with no fields; its attribute and its Event property both carry Events.UserInit.
 */
using Indigo.Network.Shared;
using Minonix.Network;

namespace Minonix.Network.Requests
{
	[NetworkEvent(Events.UserInit)]
    public class UserInitRequest : IRequest
    {
        public int Event { get { return Events.UserInit; } }
    }
}
