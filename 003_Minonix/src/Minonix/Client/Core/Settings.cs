/*
 * Holds the game's settings data for the client and answers lookups and combat-bonus calculations
 * from it. Loaded data arrives through the property setters, and the constructor pre-creates empty
 * collections so that lookups made before loading find nothing rather than hitting null. Assigning
 * GameSettings rebuilds the cached colour-relation table, so colour lookups reflect the most
 * recently assigned settings. Match and cascade bonuses are computed on demand from GameSettings,
 * ClientGameSettings and fixed step tables. The selected language is persisted in PlayerPrefs.
 */
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Factory;
using Minonix.Client.Localization;
using Minonix.Utils;
using Minonix.Utils.Logger;
using Motor.Model;
using Motor.Model.Bot;
using Motor.Model.Settings;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;
using UnityEngine;

namespace Minonix.Client.Core {
    public class Settings : ISettings {
        #region Private fields

        private GameSettings _gameSettings;
        private IApp _app;
        /// <summary>
        /// Two-level table indexed as [attacking][attacked] giving a damage multiplier. It is empty
        /// until GameSettings is first assigned.
        /// </summary>
        private readonly Dictionary<ColorType, Dictionary<ColorType, float>> _colorRelations = new Dictionary<ColorType, Dictionary<ColorType, float>>();

        #endregion

        #region Constructor

        /// <summary>
        /// Starts every dictionary and list empty and both hashes as empty strings. Until data is
        /// assigned, lookups such as GetBaseUnit return null instead of failing on a null
        /// collection.
        /// </summary>
        [Construct]
        public Settings(IApp app) {
            _app = app;
            ClientGameSettings = new ClientGameSettings();
            CampaignSettings = new CampaignSettings(app);
            BaseUnits = new Dictionary<int, Unit>();
            BaseChampions = new Dictionary<int, Champion>();
            BaseSpells = new Dictionary<int, Spell>();
            BaseSkills = new Dictionary<int, Skill>();
            EvolveCosts = new List<EvolveCost>();
            BaseArtifacts = new Dictionary<int, Artifact>();
            Payments = new Dictionary<int, MarketPack>();
            Hash = string.Empty;
            LocalizationHash = string.Empty;
        }

        #endregion

        #region ISettings Members

        public string Hash { get; set; }

        public string LocalizationHash { get; set; }

        public GameSettings GameSettings {
            get { return _gameSettings; }
            // The colour table is derived from the new settings, so it must be recalculated on
            // every assignment or it would keep the previous multiplier.
            set {
                _gameSettings = value;
                CalculateColorRelations();
            }
        }

        public Minonix.Client.Core.BossSettings.BossSettings BossSettings { get; set; }

        public TutorialSettings TutorialSettings { get; set; }

        public ClientGameSettings ClientGameSettings { get; set; }

        public ICampaignSettings CampaignSettings { get; set; }

        public IBaseWeightsSettings BaseWeightsSettings { get; set; }

        public IFactorsSettings FactorsSettings { get; set; }

        public Dictionary<int, Unit> BaseUnits { get; set; }

        public Dictionary<int, Champion> BaseChampions { get; set; }

        public Dictionary<int, Spell> BaseSpells { get; set; }

        public Dictionary<int, Artifact> BaseArtifacts { get; set; }

        public Dictionary<int, Skill> BaseSkills { get; set; }

        public List<EvolveCost> EvolveCosts { get; set; }

        public Dictionary<int, MarketPack> Payments { get; set; }

        public Dictionary<int, BotBehavior> BotBehaviors { get; set; }

        public ClanSettings ClanSettings { get; set; }

        public ClanBossSettings ClanBossSettings { get; set; }

        /// <summary>
        /// Builds the art identifier from the unit's identifier, a hyphen and the evolve level; for
        /// example, identifier "abc" at evolve 2 gives "abc-2". An unknown id logs a warning and
        /// returns null.
        /// </summary>
        public string GetUnitId(int id, int evolve) {
            if (!BaseUnits.ContainsKey(id)) {
                Debug.LogWarning("UNIT WITH ID " + id + " is not added in cms!");
                return null;
            }

            return BaseUnits[id].Identifier + "-" + evolve;
        }

        public Unit GetBaseUnit(int id) {
            return BaseUnits.ContainsKey(id) ? BaseUnits[id] : null;
        }

        public Champion GetBaseChampion(int id) {
            return BaseChampions.ContainsKey(id) ? BaseChampions[id] : null;
        }

        /// <summary>
        /// On a miss this logs an error but still returns, giving whatever default TryGetValue left
        /// in the out variable.
        /// </summary>
        public Spell GetSpellById(int id) {
            Spell spell;
            if (!BaseSpells.TryGetValue(id, out spell)) {
                Debug.LogError(string.Format("Spell with id '{0}' is not found.", id));
            }
            return spell;
        }

        /// <summary>
        /// Unit-type enemies reuse the unit identifier scheme with their evolve level, while
        /// champions use their base champion's Identifier. Either path yields null when the base
        /// entry is missing.
        /// </summary>
        public string GetEnemyChampionArtId(EnemyChampion champion) {
            if (champion.IsUnit) {
                return GetUnitId(champion.BaseId, champion.Evolve);
            }

            var c = GetBaseChampion(champion.BaseId);
            return c == null ? null : c.Identifier.ToString();
        }

        /// <summary>
        /// A missing colour on either side means the attack is neutral, so the method returns 1.
        /// </summary>
        public float GetColorRelation(ColorType? attacking, ColorType? attacked) {
            if (!attacked.HasValue || !attacking.HasValue) {
                return 1f;
            }

            // An empty table means GameSettings has not been assigned yet, and the multiplier
            // stays neutral.
            if (_colorRelations.Count == 0) {
                return 1f;
            }

            return _colorRelations[attacking.Value][attacked.Value];
        }

        /// <summary>
        /// Returns a damage percentage for a match of count stones. With no coefficient table, the
        /// result is a flat 100.
        /// </summary>
        public int GetDamageMatchBonus(int count) {
            if (GameSettings.StonesMatchCoefficients.Count == 0) {
                return 100;
            }

            // Below three stones the bonus is linear; for example, 2 stones give 66.
            if (count < 3) {
                return count * 33;
            }
            // Starts from the first entry and keeps the Damage of each entry until it meets the
            // first entry whose StonesCount exceeds count, so the table is read in ascending
            // order. For example, entries (3,100), (4,150), (5,200) with count 4 give 150.
            int coef = GameSettings.StonesMatchCoefficients[0].Damage;
            foreach (var match in GameSettings.StonesMatchCoefficients) {
                if (count < match.StonesCount) {
                    break;
                }
                coef = match.Damage;
            }
            return coef;
        }

        /// <summary>
        /// Same stepping as GetDamageMatchBonus, but using Heal and returning a fraction instead of
        /// a percentage. With no table it returns 1, and 2 stones give 0.66.
        /// </summary>
        public float GetHealMatchBonus(int count) {
            if (GameSettings.StonesMatchCoefficients.Count == 0) {
                return 1f;
            }

            if (count < 3) {
                return count * 0.33f;
            }
            int coef = GameSettings.StonesMatchCoefficients[0].Heal;
            foreach (var match in GameSettings.StonesMatchCoefficients) {
                if (count < match.StonesCount) {
                    break;
                }
                coef = match.Heal;
            }
            // Converts the percentage to a multiplier; for example, 150 becomes 1.5.
            return coef * 0.01f;
        }

        /// <summary>
        /// Adds one step per additional match. While the bonus is below the bound, it grows by the
        /// base or cascade step and is clamped to the bound; once it reaches the bound, it grows by
        /// the above-bound step.
        /// </summary>
        public int GetBonusForAdditional(int currentBonus, int additCount, bool isBase) {
            int bonusCounter = isBase ? ClientGameSettings.BonusForBaseAdditionalBelowBound : ClientGameSettings.BonusForCascadeAdditionalBelowBound;
            int bonusForAddit = ClientGameSettings.BonusForAdditionalAboveBound;
            int boundCounter = ClientGameSettings.BonusForAdditionalBound;

            // Worked example: bound 50, below step 20, above step 5, currentBonus 40 and
            // additCount 3. The bonus goes 40 → 60 (clamped to 50) → 55 → 60, and 60 is returned.
            for (int i = 0; i < additCount; i++) {
                if (currentBonus < boundCounter) {
                    currentBonus += bonusCounter;
                    if (currentBonus > boundCounter) {
                        currentBonus = boundCounter;
                    }
                }
                else {
                    currentBonus += bonusForAddit;
                }
            }

            return currentBonus;
        }

        /// <summary>
        /// Zero or negative cascades earn nothing.
        /// </summary>
        public int GetCascadeBonus(int cascadeCount) {
            if (cascadeCount <= 0) {
                return 0;
            }

            int cascadeBonus = 0;
            // Each cascade adds a shrinking amount: the 1st and 2nd add 10, the 3rd and 4th add 7,
            // the 5th and 6th add 5, and every later one adds 3. For example, 5 cascades give
            // 10+10+7+7+5 = 39.
            for (int i = 1; i <= cascadeCount; i++) {
                if (i <= 2) {
                    cascadeBonus += 10;
                } else if (i <= 4) {
                    cascadeBonus += 7;
                } else if (i <= 6) {
                    cascadeBonus += 5;
                } else {
                    cascadeBonus += 3;
                }
            }

            return cascadeBonus;
        }

        /// <summary>
        /// Rebuilds the table from scratch. Clearing first avoids duplicate-key errors from Add
        /// when GameSettings is assigned a second time.
        /// </summary>
        private void CalculateColorRelations() {
            _colorRelations.Clear();
            // ColorRelationMultiplier is read as a percentage; for example, 20 gives a strong
            // multiplier of 1.2 and a weak one of 0.8.
            var coefPositive = 1f + (GameSettings.ColorRelationMultiplier * 0.01f);
            var coefNegative = 1f - (GameSettings.ColorRelationMultiplier * 0.01f);
            // Each row is the attacking colour. The rows form a cycle in which Red beats Green,
            // Green beats Yellow, Yellow beats Blue and Blue beats Red, and each beaten colour
            // takes the weak multiplier when attacking back. All other pairs stay at 1.
            var red = new Dictionary<ColorType, float>
            {
                {ColorType.Red, 1},
                {ColorType.Green, coefPositive},
                {ColorType.Blue, coefNegative},
                {ColorType.Yellow, 1}
            };
            var green = new Dictionary<ColorType, float>
            {
                {ColorType.Red, coefNegative},
                {ColorType.Green, 1},
                {ColorType.Blue, 1},
                {ColorType.Yellow, coefPositive}
            };
            var blue = new Dictionary<ColorType, float>
            {
                {ColorType.Red, coefPositive},
                {ColorType.Green, 1},
                {ColorType.Blue, 1},
                {ColorType.Yellow, coefNegative}
            };
            var yellow = new Dictionary<ColorType, float>
            {
                {ColorType.Red, 1},
                {ColorType.Green, coefNegative},
                {ColorType.Blue, coefPositive},
                {ColorType.Yellow, 1}
            };
            _colorRelations.Add(ColorType.Red, red);
            _colorRelations.Add(ColorType.Green, green);
            _colorRelations.Add(ColorType.Blue, blue);
            _colorRelations.Add(ColorType.Yellow, yellow);
        }
        public PvpSettings PvpSettings { get; set; }
        public List<DailyReward> DailyRewards { get; set; }
        public List<HeroesPvpLeague> PvpLeagues { get; set; }
        public float MinAspect { get { return 2f / 3f; } }
        public List<RateUsPeriod> RateUsPeriods { get; set; }
        public List<Language> Languages { get; set; }

        public string CurrentLanguage {
            // Each read resolves the language from the stored choice, the device locale and the
            // available Languages, then writes the result back. As a result, the first read also
            // persists the resolved default.
            get {
                string currentLanguage = PlayerPrefs.GetString("SelectedLanguage", null);
                currentLanguage = LocaleMatcher.GetLanguageCode(Languages, _app.DeviceLocale, currentLanguage);

                PlayerPrefs.SetString("SelectedLanguage", currentLanguage);
                PlayerPrefs.Save();
                return currentLanguage;
            }
            // The setter stores the value as given, without matching it against Languages; the
            // next read resolves it.
            set {
                PlayerPrefs.SetString("SelectedLanguage", value);
                PlayerPrefs.Save();
            }
        }
        public int MissionIdForReplayMissionTutorial { get { return TutorialSettings.MissionIdForLoseTutorial; } }
        public List<int> ChampionSlotCostList { get; set; }

        public Motor.Model.Settings.UserProgressSettings UserProgressSettings {
            get; set;
        }

        /// <summary>
        /// Maps a rarity level to a material name. Levels 2 and below, and any level above 8, fall
        /// through to "leather".
        /// </summary>
        public string GetRarityType(int rarityLevel) {
            string rarity = "leather";
            if (rarityLevel <= 2) {
                rarity = "leather";
            }
            else if (rarityLevel == 3) {
                rarity = "wood";
            }
            else if (rarityLevel == 4) {
                rarity = "bronze";
            }
            else if (rarityLevel == 5) {
                rarity = "silver";
            }
            else if (rarityLevel == 6) {
                rarity = "gold";
            }
            else if (rarityLevel == 7) {
                rarity = "stone";
            }
            else if (rarityLevel == 8) {
                rarity = "diamond";
            }

            return rarity;
        }

        /// <summary>
        /// Linear search that returns the first boss with a matching Id, or null when none matches.
        /// </summary>
        public ClanBoss GetClanBoss(int id) {
            for (int i = 0; i < ClanBossSettings.Bosses.Count; i++) {
                if (ClanBossSettings.Bosses[i].Id == id) {
                    return ClanBossSettings.Bosses[i];
                }
            }

            return null;
        }

        #endregion
    }
}
