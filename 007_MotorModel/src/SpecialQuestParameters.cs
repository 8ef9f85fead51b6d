using System;
using System.Collections.Generic;
using Motor.Shared.Enums;

namespace Motor.Model
{
    /// <summary>
    /// Map marker and start schedule for a special quest.
    /// </summary>
    public class SpecialQuestParameters
    {
        public SpecialQuestParameters()
        {
            // Starts empty so callers can add start points without a null check.
            StartPoints = new List<SpecialQuestStartParams>();
        }

        public MissionMarkerType MarkerType { get; set; }
        public int MarkerX { get; set; }
        public int MarkerY { get; set; }
        public int QuestId { get; set; }
        public List<SpecialQuestStartParams> StartPoints { get; set;  }

        /// <summary>
        /// Gives the weekly window that holds now, else the next one to start. A start point on
        /// Monday lasting 3 days, asked on Tuesday, gives Monday to Thursday of this week. With no
        /// start points, startDate is a thousand years ahead.
        /// </summary>
        public void GetClosestQuestDatesFor(DateTime now, out DateTime startDate, out DateTime endDate)
        {
            startDate = now.AddYears(1000);
            endDate = new DateTime();

            foreach (var entry in StartPoints)
            {
                // A window that began earlier this week is kept while it may still run; otherwise
                // next week's one is taken.
                var dayDelta = entry.StartDay - now.DayOfWeek;
                if (dayDelta < -(entry.DurationInDays - 1))
                {
                    dayDelta += 7;
                }

                var start = now.Date.AddDays(dayDelta).AddHours(entry.StartOffsetInHours);
                var end = start.AddDays(entry.DurationInDays);

                if (now >= start && now <= end)
                {
                    startDate = start;
                    endDate = end;
                    return;
                }

                if (now < start && start < startDate)
                {
                    startDate = start;
                    endDate = end;
                }
            }
        }
    }
}
