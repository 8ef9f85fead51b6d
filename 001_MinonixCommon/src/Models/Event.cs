/*
 * Event record implementing IEvent whose start and end are kept as double seconds rather than
 * DateTime, with a caller-supplied instance id and goal list.
 */
using System;
using System.Collections.Generic;
using Minonix.Common.Interfaces;

namespace Minonix.Common.Models
{
    public class Event : IEvent
    {
        public Event() { }

        public Event(IEvent @event, string instanceId, DateTime startDate, DateTime endDate, List<Goal> goals)
        {
            Id = @event.Id;
            Name = @event.Name;
            Description = @event.Description;
            ChampionId = @event.ChampionId;
            // Converts ticks, 100-nanosecond steps counted from DateTime.MinValue, into seconds;
            // for example 10,000,000 ticks give 1.0. DateTime.Kind plays no part, so local and UTC
            // values with equal ticks give the same number.
            StartDate = new TimeSpan(startDate.Ticks).TotalSeconds;
            EndDate = new TimeSpan(endDate.Ticks).TotalSeconds;
            Goals = goals;
            InstanceId = instanceId;
        }

        public string InstanceId { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public int ChampionId { get; set; }

        public double StartDate { get; set; }

        public double EndDate { get; set; }

        public List<Goal> Goals { get; set; }
    }
}
