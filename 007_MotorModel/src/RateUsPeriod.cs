/*
 * Pairs a time span with a period type.
 */
using System;
using Motor.Shared.Enums;

namespace Motor.Model
{
    public class RateUsPeriod
    {
        public TimeSpan Period { get; set; }

        public PeriodType Type { get; set; }
    }
}
