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
    }
}
