/*
 * Copies a shared journey into a client model and wraps each of its goals in a new HeroesGoal,
 * which carries its own progress fields.
 */
using System.Collections.Generic;

namespace Minonix.Client.Common.Models {
    public class HeroesJourney : Minonix.Common.Models.Journey {
        public List<HeroesGoal> Goals { get; set; }

        public HeroesJourney(Minonix.Common.Models.Journey journey) {
            ChampionId = journey.ChampionId;
            Id = journey.Id;
            Name = journey.Name;
            Story = journey.Story;
            TriggerAmount1 = journey.TriggerAmount1;
            TriggerAmount2 = journey.TriggerAmount2;
            TriggerType = journey.TriggerType;
            Goals = new List<HeroesGoal>();

            foreach (var goal in journey.Goals) {
                Goals.Add(new HeroesGoal(goal));
            }
        }
    }
}
