using System.Collections.Generic;

namespace Motor.Model
{
    /// <summary>
    /// A campaign of quests; CampaignIdsToOpen names the campaigns that follow it.
    /// </summary>
    public class Campaign
    {
        public int Id { get; set; }
        public string Identifier { get; set; }
        public List<Quest> Quests { get; set; }
        public List<int> CampaignIdsToOpen { get; set; }
    }
}
