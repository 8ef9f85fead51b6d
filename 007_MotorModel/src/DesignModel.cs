/*
 * Serves as the root container of the game's design data, grouping the settings blocks with
 * catalogues of champions, units, spells, skills, artifacts, campaigns, missions, packs, leagues
 * and rewards. Champions, units, campaigns and missions are keyed dictionaries by int. The other
 * catalogues are plain lists that callers must search. The class only groups data and has no
 * logic.
 */
using System.Collections.Generic;
using Motor.Model.Bot;
using Motor.Model.Settings;

namespace Motor.Model
{
    public class DesignModel
    {
        public int UserMaxLevel { get; set; }
        public BossSettings BossSettings { get; set; }
        public ClanSettings ClanSettings { get; set; }
        public ClanBossSettings ClanBossSettings { get; set; }
        public PvpSettings PvpSettings { get; set; }
        public GameSettings GameSettings { get; set; }
        public TutorialSettings TutorialSettings { get; set; }
        public BaseWeightsSettings BaseWeightsSettings { get; set; }

        public FactorsSettings FactorsSettings { get; set; }

        /// <summary>
        /// Keyed by int, but nothing here checks that a key matches the champion's Id.
        /// </summary>
        public Dictionary<int, Champion> Champions { get; set; }

        public Dictionary<int, Unit> Units { get; set; }

        public List<Spell> Spells { get; set; }

        public List<Skill> Skills { get; set; }

        public List<Artifact> Artifacts { get; set; }

        public Dictionary<int, Campaign> Campaigns { get; set; }

        public Dictionary<int, Mission> Missions { get; set; }

        public List<MarketPack> MarketPacks { get; set; }

        public List<EvolveCost> EvolveCosts { get; set; }

        public List<PvpLeague> PvpLeagues { get; set; }

        public List<RateUsPeriod> RateUsPeriods { get; set; }

        public List<DailyReward> DailyRewards { get; set; }

        public List<Language> Languages { get; set; }

        public List<int> ChampionSlotCostList { get; set; }

        /// <summary>
        /// Holds the levelup table, whose MaxLevel is derived from the levelup count and is stored
        /// apart from UserMaxLevel above.
        /// </summary>
        public UserProgressSettings UserProgressSettings { get; set; }

        public List<BotBehavior> BotBehaviors { get; set; }
    }
}
