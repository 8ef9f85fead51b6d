/*
 * Pairs a minimum and maximum level with the skill ids for that span.
 */
using System.Collections.Generic;

namespace Motor.Model
{
    public class ChampionLevelRange
    {
        public int MinLevel { get; set; }
        public int MaxLevel { get; set; }
        public List<int> Skills { get; set; }
    }
}
