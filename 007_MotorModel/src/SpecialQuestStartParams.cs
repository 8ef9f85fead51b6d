/*
 * Gives the weekly start day, the hour offset from that day's midnight and the length in days of
 * one quest window, as read by GetClosestQuestDatesFor.
 */
using System;

namespace Motor.Model
{
    public class SpecialQuestStartParams
    {
        public DayOfWeek StartDay { get; set; }

        public int StartOffsetInHours { get; set; }

        public int DurationInDays { get; set; }
    }
}
