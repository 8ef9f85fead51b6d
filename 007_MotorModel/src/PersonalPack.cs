/*
 * Describes a time-bounded market pack with a priority, repeat type and repeat period, and an
 * alternative asset name. Its segments each carry their own price and items.
 */
using System;
using System.Collections.Generic;
using Motor.Shared.Enums;

namespace Motor.Model
{
    public class PersonalPack : MarketPack
    {
        public DateTime BeginTime { get; set; }
        public DateTime EndTime { get; set; }
        public int Priority { get; set; }
        public RepeatType RepeatType { get; set; }
        public TimeSpan RepeatPeriod { get; set; }
        public string AlternativeAsset { get; set; }
        public List<PersonalSegment> Segments { get; set; }
    }
}
