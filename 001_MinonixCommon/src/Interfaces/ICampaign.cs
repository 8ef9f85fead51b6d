/*
 * Property contract for a campaign with text fields, Row and Column, an IsSpecial flag, a Quests
 * list and CampaignIdsToOpen; only Quests has no setter.
 */
using System.Collections.Generic;

namespace Minonix.Common.Interfaces
{
    public interface ICampaign
    {
        int Id { get; set; }

        string Identifier { get; set; }

        string Name { get; set; }

        string Description { get; set; }

        List<IQuest> Quests { get; }

        int Row { get; set; }

        int Column { get; set; }

        // Campaign ids to open up by this campaign
        List<int> CampaignIdsToOpen { get; set; }

		bool IsSpecial { get; set; }
    }
}
