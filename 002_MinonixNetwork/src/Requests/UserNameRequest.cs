/*
 * Request carrying a user name; its attribute and its Event property both carry Events.UserName.
 */
using Indigo.Network.Shared;
using Minonix.Network;

namespace Minonix.Network.Requests
{
	[NetworkEvent(Events.UserName)]
    public class UserNameRequest : IRequest
    {
        public int Event { get { return Events.UserName; } }
		
		public string Name { get; set; }
    }
}
