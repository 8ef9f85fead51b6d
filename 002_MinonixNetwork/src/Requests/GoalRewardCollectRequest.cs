/*
 * Carries a single goal id under the GoalRewardCollect code, answered by
 * GoalRewardCollectResponse.
 */
using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
	[NetworkEvent(Events.GoalRewardCollect)]
	public class GoalRewardCollectRequest : IRequest
	{
		public int Event
		{
			get
			{
				return Events.GoalRewardCollect;
			}
		}

		public int GoalId { get; set; }
	}
}
