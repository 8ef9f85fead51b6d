using Indigo.Network.Shared;
using Minonix.Network;

namespace Minonix.Network.Requests
{
	/// <summary>
	/// Event must match the attribute's EventType; carries the chosen name.
	/// </summary>
	[NetworkEvent(EventType.UserName)]
    public class UserNameRequest : IRequest
    {
        public int Event { get { return (int)EventType.UserName; } }
		
		public string Name { get; set; }
    }
}
