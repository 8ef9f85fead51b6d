/*
 * Copies a shared event into a client model, turning its second counts into UTC DateTime values
 * and wrapping each goal in a HeroesGoal.
 */
using System;
using System.Collections.Generic;

namespace Minonix.Client.Common.Models {
    public class HeroesEvents : Minonix.Common.Models.Event {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public List<HeroesGoal> Goals { get; set; }

        public HeroesEvents(Minonix.Common.Models.Event curEvent) {
            ChampionId = curEvent.ChampionId;
            Description = curEvent.Description;
            // The seconds are counted from DateTime's zero tick, not from any other epoch: 86400
            // becomes one day after DateTime.MinValue.
            EndDate = new DateTime(TimeSpan.FromSeconds(curEvent.EndDate).Ticks, DateTimeKind.Utc);
            Id = curEvent.Id;
            Name = curEvent.Name;
            StartDate = new DateTime(TimeSpan.FromSeconds(curEvent.StartDate).Ticks, DateTimeKind.Utc);
            InstanceId = curEvent.InstanceId;
            Goals = new List<HeroesGoal>();

            foreach (var goal in curEvent.Goals) {
                Goals.Add(new HeroesGoal(goal));
            }
        }
    }
}
