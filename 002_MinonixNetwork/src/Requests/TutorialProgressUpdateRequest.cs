/*
 * Carries tutorial progress as one opaque string, the same string form UserInitResponse uses for
 * TutorialProgress.
 */
using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
	[NetworkEvent(Events.TutorialProgressUpdate)]
	public class TutorialProgressUpdateRequest : IRequest
	{
		public int Event
		{
			get
			{
				return Events.TutorialProgressUpdate;
			}
		}

		public string TutorialProgress { get; set; }
	}
}
