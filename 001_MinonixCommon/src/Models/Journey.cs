/*
 * Journey record implementing IJourney: a name and story tied to a champion id, a trigger type
 * with two amounts, and its goals. The copying constructor reads the scalar values from another
 * IJourney but takes the goal list from the caller, already as concrete Goal objects.
 */
using System.Collections.Generic;
using Minonix.Common.Interfaces;
using Minonix.Common.Types;

namespace Minonix.Common.Models
{
    public class Journey : IJourney
    {
        public Journey() { }

        public Journey(IJourney journey, List<Goal> goals)
        {
            Id = journey.Id;
            Name = journey.Name;
            Story = journey.Story;
            ChampionId = journey.ChampionId;
            TriggerType = journey.TriggerType;
            TriggerAmount1 = journey.TriggerAmount1;
            TriggerAmount2 = journey.TriggerAmount2;
            Goals = goals;
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public string Story { get; set; }

        public int ChampionId { get; set; }

        public JourneyTriggerType TriggerType { get; set; }

        public int TriggerAmount1 { get; set; }

        public int TriggerAmount2 { get; set; }

        public List<Goal> Goals { get; set; }
    }
}
