/*
 * Carries an achievement id, tagged with the AchievementRewardCollect code in both its
 * NetworkEvent attribute and its Event property.
 */
using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
	[NetworkEvent(Events.AchievementRewardCollect)]
	public class AchievementRewardCollectRequest : IRequest
	{
		public int Event
		{
			get
			{
				return Events.AchievementRewardCollect;
			}
		}

		public int AchievementId { get; set; }
	}
}
