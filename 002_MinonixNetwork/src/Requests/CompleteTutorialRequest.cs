/*
 * Has no payload: the CompleteTutorial code in its attribute and Event property is all it sends.
 */
using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
	[NetworkEvent(Events.CompleteTutorial)]
	public class CompleteTutorialRequest : IRequest
	{
		public int Event
		{
			get
			{
				return Events.CompleteTutorial;
			}
		}
	}
}
