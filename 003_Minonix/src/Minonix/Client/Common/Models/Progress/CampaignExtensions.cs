/*
 * Decides whether a campaign or quest ends the chain: a campaign is final when it opens no further
 * campaigns, and a quest is final when its campaign is final and no sibling quest has a higher
 * Order.
 */
using System;
using System.Linq;
using Minonix.Client.Core;
using Motor.Model;

namespace Minonix.Client.Common.Models.Progress
{
	static class CampaignExtensions
	{
		public static bool IsFinal(this Campaign campaign)
		{
			if (campaign == null)
			{
				throw new ArgumentNullException("campaign");
			}

			return campaign.CampaignIdsToOpen == null || campaign.CampaignIdsToOpen.Count == 0;
		}

		public static bool IsFinal(this Quest quest)
		{
			if (quest == null)
			{
				throw new ArgumentNullException("quest");
			}

			var campaign = App.Instance.Settings.CampaignSettings.GetCampaignByQuestId(quest.Id);
			if (campaign == null || !campaign.IsFinal())
			{
				return false;
			}

			return !campaign.Quests.Any(q => q.Order > quest.Order);
		}
	}
}
