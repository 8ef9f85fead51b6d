/*
 * Carries a mission id under the MissionRewardInfo code, answered by MissionRewardInfoResponse.
 */
using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
	[NetworkEvent(Events.MissionRewardInfo)]
	public class MissionRewardInfoRequest : IRequest
	{
		public int Event
		{
			get { return Events.MissionRewardInfo; }
		}

		public int MissionId { get; set; }
	}
}
