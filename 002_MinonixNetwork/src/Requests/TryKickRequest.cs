/*
 * Carries a single IsAgree flag under the TryKick code.
 */
using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
	[NetworkEvent(Events.TryKick)]
	public class TryKickRequest : IRequest
	{
		public int Event
		{
			get { return Events.TryKick; }
		}

		public bool IsAgree { get; set; }
	}
}
