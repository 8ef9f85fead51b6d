/*
 * Wraps a boss settings model for client use. The constructor copies the model's timings and
 * damage factor, converts its rarity factors, attack rewards and defeat rewards into client
 * objects, and sorts the attack rewards by Id. Unit and spell damage lookups go back to the
 * wrapped model. The score lookups scan the reward lists as ordered damage ranges and map a damage
 * total to a defeat reward identifier or to a "tier.chest" attack chest identifier, so their
 * answers depend on the order the lists hold.
 */
namespace Minonix.Client.Core.BossSettings
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common.Models.GameEvents.WorldBoss;
    using Motor.Model.Extensions;
    using Minonix.Client.Common.Models;
    using Minonix.Client.Common.Models.GameEvents.WorldBoss;
    using Motor.Model.Settings;
    using BossSettingsModel = Motor.Model.Settings.BossSettings;

    public class BossSettings
    {
        private readonly BossSettingsModel _bossSettings;
        
        public BossSettings(BossSettingsModel bossSettings)
        {
            this._bossSettings = bossSettings;
            AppearsAfterMission = bossSettings.AppearsAfterMission;
            Lifetime = bossSettings.Lifetime;
            RespawnDelay = bossSettings.RespawnDelay;
            ChampionDamageFactor = bossSettings.ChampionDamageFactor;
            TroopsRefreshDayOffset = bossSettings.TroopsRefreshDayOffset;

            RarityDamageFactors = new List<RarityDamageFactor>();

            foreach (var modelRarityDamageFactor in bossSettings.RarityDamageFactors)
            {
                RarityDamageFactors.Add(new RarityDamageFactor(modelRarityDamageFactor));
            }

            AttackRewards = new List<AttackReward>();

            foreach (var modelAttackReward in bossSettings.AttackRewards)
            {
                AttackRewards.Add(new AttackReward(modelAttackReward));
            }

            // GetAttackChestId scans tiers in list order, so this sort by Id decides which tier a
            // damage total is checked against first.
            AttackRewards.Sort((u1, u2) => u1.Id.CompareTo(u2.Id));

            DefeatRewards = new List<DefeatReward>();

            foreach (var modelDefeatReward in bossSettings.DefeatRewards)
            {
                DefeatRewards.Add(new DefeatReward(modelDefeatReward));
            }
        }

        public TimeSpan Lifetime { get; private set; }
        public TimeSpan RespawnDelay { get; private set; }
        public TimeSpan TroopsRefreshDayOffset { get; private set; }
        public int ChampionDamageFactor { get; private set; }
        /// <summary>
        /// Not copied from the model, so it stays default(DateTime) until a caller sets it.
        /// </summary>
        public DateTime LastBossAttackTime { get; set; }
        public List<RarityDamageFactor> RarityDamageFactors { get; set; }
        public List<AttackReward> AttackRewards { get; set; }
        public List<DefeatReward> DefeatRewards { get; set; }
        public int AppearsAfterMission { get; private set; }

        public int GetUnitDamage(int rarity, int level)
        {
            return ((IBossSettings)_bossSettings).GetUnitDamage(rarity, level);
        }

        public int GetSpellDamage(int rarity)
        {
            return ((IBossSettings)_bossSettings).GetSpellDamage(rarity);
        }

        /// <summary>
        /// Searches by Id in order; an unknown league falls back to the first defeat reward, so the
        /// list must hold at least one entry.
        /// </summary>
        public DefeatReward GetLeagueReward(int leagueId)
        {
            for (int i = 0; i < DefeatRewards.Count; i++)
            {
                if (DefeatRewards[i].Id == leagueId)
                {
                    return DefeatRewards[i];
                }
            }

            return DefeatRewards[0];
        }

        /// <summary>
        /// Reads DefeatRewards as bands, with entry i's MinTotalDamage as the upper bound and entry
        /// i+1's as the lower bound. With minimums [1000, 500, 100]: 700 matches the pair at i=0
        /// and returns entry 1. 1200 matches no pair and is not below 100, so it returns entry 0.
        /// 50 matches no pair but is below the last minimum, so it returns the last entry. Negative
        /// scores count as zero.
        /// </summary>
        public string GetIdentifierByScore(int score)
        {
            score = score < 0 ? 0 : score;

            for (int i = 0; i < DefeatRewards.Count - 1; i++)
            {
                var minDamage = DefeatRewards[i].MinTotalDamage;
                var maxDamage = DefeatRewards[i + 1].MinTotalDamage;

                if (score >= maxDamage && score < minDamage)
                {
                    return DefeatRewards[i + 1].Identifier;
                }
            }

            if (score < DefeatRewards[DefeatRewards.Count - 1].MinTotalDamage)
            {
                return DefeatRewards[DefeatRewards.Count - 1].Identifier;
            }

            return DefeatRewards[0].Identifier;
        }

        /// <summary>
        /// Keeps only the tier part of the "tier.chest" identifier, and gives null when no chest
        /// matches.
        /// </summary>
        public string GetAttackIdentifierByScore(int score)
        {
            return GetAttackChestId(score)?.Split('.')[0];
        }

        /// <summary>
        /// Walks the tiers in Id order. Inside each tier, a chest covers the range from its
        /// MinDamage up to the next chest's MinDamage. The last chest of a tier that is not the
        /// last tier has no upper bound: with tier A chests at 0 and 100, a total of 150 returns
        /// A's second chest before any later tier is checked. The last chest of the last tier uses
        /// totalDamage + 1 as its bound, so only its minimum matters. Returns null when the total
        /// is below every minimum reached.
        /// </summary>
        public string GetAttackChestId(int totalDamage)
        {
            totalDamage = totalDamage < 0 ? 0 : totalDamage;

            for (int i = 0; i < AttackRewards.Count; i++)
            {
                List<Motor.Model.Boss.AttackRewardChest> chests = AttackRewards[i].Chests;

                for (int j = 0; j < chests.Count; j++)
                {
                    var minDamage = chests[j].MinDamage;
                    var maxDamage = 0;
                    
                    if (j + 1 >= chests.Count)
                    {
                        if (i + 1 >= AttackRewards.Count)
                        {
                            maxDamage = totalDamage + 1;
                        }
                        else
                        {
                            if (minDamage <= totalDamage)
                            {
                                return AttackRewards[i].Identifier + "." + chests[j].Identifier;
                            }

                            continue;
                        }
                    }
                    else
                    {
                        maxDamage = chests[j + 1].MinDamage;
                    }

                    if (minDamage <= totalDamage && maxDamage > totalDamage)
                    {
                        return AttackRewards[i].Identifier + "." + chests[j].Identifier;
                    }
                }
            }

            return null;
        }
    }
}
