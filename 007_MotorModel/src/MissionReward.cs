/*
 * Lists the ids of the champions, units, spells and artifacts that a mission rewards.
 */
using System.Collections.Generic;

namespace Motor.Model
{
    public class MissionReward
    {
        public List<int> Champions { get; set; }
        public List<int> Units { get; set; }
        public List<int> Spells { get; set; }
        public List<int> Artifacts { get; set; }
    }
}
