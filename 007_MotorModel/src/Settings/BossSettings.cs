/*
 * Holds boss timing, damage and reward settings. Its two factor lookups feed the damage formulas
 * in BossSettingsExtensions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Motor.Model.Boss;

namespace Motor.Model.Settings
{
    public class BossSettings : IBossSettings
    {
        public int AppearsAfterMission { get; set; }
        public int LifetimeRandomHours { get; set; }
        public TimeSpan Lifetime { get; set; }
        public TimeSpan RespawnDelay { get; set; }
        public TimeSpan TroopsRefreshDayOffset { get; set; }
        public int ChampionDamageFactor { get; set; }
        public List<RarityDamageFactor> RarityDamageFactors { get; set; }
        public List<AttackReward> AttackRewards { get; set; }
        public List<DefeatReward> DefeatRewards { get; set; }

        public int GetUnitDamageFactor(int rarity)
        {
            // The first entry with a matching rarity wins. With no match the factor is 0, so unit
            // damage against the boss becomes 0.
            var suitableDamageFactor = RarityDamageFactors.FirstOrDefault(x => x.Rarity == rarity);
            return suitableDamageFactor?.UnitFactor ?? 0;
        }

        public int GetSpellDamageFactor(int rarity)
        {
            // Uses the same lookup as above but reads SpellFactor; an unknown rarity gives 0.
            var suitableDamageFactor = RarityDamageFactors.FirstOrDefault(x => x.Rarity == rarity);
            return suitableDamageFactor?.SpellFactor ?? 0;
        }
    }
}
