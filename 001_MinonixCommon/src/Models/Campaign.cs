/*
 * Concrete campaign record built from an ICampaign, holding its identity, Row and Column values,
 * the campaign ids listed in CampaignIdsToOpen, a special flag, and its quests as concrete Quest
 * objects.
 */
using System.Collections.Generic;
using System.Linq;
using Minonix.Common.Interfaces;

namespace Minonix.Common.Models
{
    public class Campaign : ICampaign
    {
        public Campaign() { }

        public Campaign(ICampaign campaign)
        {
            Id = campaign.Id;
            Identifier = campaign.Identifier;
            Name = campaign.Name;
            Description = campaign.Description;
            // Builds a new list by wrapping each source quest in a Quest copy, so later edits to
            // these quests leave the source objects alone; an empty source gives an empty list,
            // and a null one makes Select throw ArgumentNullException.
            Quests = campaign.Quests.Select(c => new Quest(c)).ToList();
            Row = campaign.Row;
            Column = campaign.Column;
            CampaignIdsToOpen = campaign.CampaignIdsToOpen;
            IsSpecial = campaign.IsSpecial;
        }

        public int Id { get; set; }

        public string Identifier { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public List<Quest> Quests { get; set; }

        List<IQuest> ICampaign.Quests
        {
            get { return null; }
        }

        public int Row { get; set; }

        public int Column { get; set; }

        public List<int> CampaignIdsToOpen { get; set; }

        public bool IsSpecial { get; set; }
    }
}
