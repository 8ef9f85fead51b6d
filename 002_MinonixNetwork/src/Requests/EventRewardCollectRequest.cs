/*
 * Carries an event instance id and a goal id under the EventGoalRewardCollect code, the same code
 * EventGoalRewardCollectedResponse returns.
 */
using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
	[NetworkEvent(Events.EventGoalRewardCollect)]
	public class EventRewardCollectRequest : IRequest
	{
		public int Event
		{
			get
			{
				return Events.EventGoalRewardCollect;
			}
		}

		public string EventInstanceId { get; set; }
		public int GoalId { get; set; }
	}
}
