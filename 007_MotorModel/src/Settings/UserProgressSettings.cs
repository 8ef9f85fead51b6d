/*
 * Holds base champion stats, base deck sizes and the levelup table from which the maximum level is
 * derived.
 */
using System.Collections.Generic;

namespace Motor.Model.Settings
{
    public class UserProgressSettings
    {
        /// <summary>
        /// Gives one more than the levelup count, so 4 levelups give level 5; a null Levelups list
        /// throws.
        /// </summary>
        public int MaxLevel => Levelups.Count + 1;

        public ChampionStats BaseStats { get; set; }

        public List<UserLevelup> Levelups { get; set; }

        public int BaseUnitsDeckSize { get; set; }

        public int BaseSpellsDeckSize { get; set; }
    }
}
