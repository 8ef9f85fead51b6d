/*
 * Defines a champion record. It has naming and sound fields, a list of permanent skill ids, and
 * level ranges that each carry their own skill ids.
 */
using System.Collections.Generic;

namespace Motor.Model
{
    public class Champion
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Identifier { get; set; }
        public string Description { get; set; }

        public string SoundId { get; set; }

        public List<int> PermanentSkills { get; set; }

        public List<ChampionLevelRange> LevelRanges { get; set; }
    }
}
