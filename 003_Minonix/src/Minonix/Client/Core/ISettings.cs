/*
 * Gathers game configuration: content and localization hashes, languages, and base units,
 * champions, spells, artifacts and skills keyed by int id. It also holds economy, PvP, daily
 * reward, rate-us, bot and clan settings. Helper methods cover unit ids, lookups and battle
 * formulas such as color relations, match, heal, additional and cascade bonuses.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Motor.Model;
using System.Collections.Generic;
using Minonix.Client.Gui.Views.Screens.Models;
using Motor.Model.Bot;
using Motor.Model.Settings;
using Motor.Shared.Enums;

namespace Minonix.Client.Core
{
    public interface ISettings
    {
        string Hash { get; set; }

        /// <summary>
        /// LocalizationHash is a separate string from Hash, so each can be set on its own.
        /// </summary>
        string LocalizationHash { get; set; }
        GameSettings GameSettings { get; set; }
        BossSettings.BossSettings BossSettings { get; set; }
        TutorialSettings TutorialSettings { get; set; }
        ClientGameSettings ClientGameSettings { get; set; }
        ICampaignSettings CampaignSettings { get; set; }
        List<Language> Languages { get; set; }
        string CurrentLanguage { get; set; }
        Dictionary<int, Unit> BaseUnits { get; set; }
        Dictionary<int, Champion> BaseChampions { get; set; }
        Dictionary<int, Spell> BaseSpells { get; set; }
        Dictionary<int, Artifact> BaseArtifacts { get; set; }

        Dictionary<int, Skill> BaseSkills { get; set; }

        List<EvolveCost> EvolveCosts { get; set; }
        Dictionary<int, MarketPack> Payments { get; set; }
        List<int> ChampionSlotCostList { get; set; }
        IBaseWeightsSettings BaseWeightsSettings { get; set; }
        IFactorsSettings FactorsSettings { get; set; }
        UserProgressSettings UserProgressSettings { get; set; }
        PvpSettings PvpSettings { get; set; }

        System.Collections.Generic.List<DailyReward> DailyRewards { get; set; }

        List<HeroesPvpLeague> PvpLeagues { get; set; }
        /// <summary>
        /// MinAspect and MissionIdForReplayMissionTutorial are the only get-only properties here;
        /// every other property is settable.
        /// </summary>
        float MinAspect { get; }
        List<RateUsPeriod> RateUsPeriods { get; set; }
        int MissionIdForReplayMissionTutorial { get; }
        Dictionary<int, BotBehavior> BotBehaviors { get; set; }
        ClanSettings ClanSettings { get; set; }
        ClanBossSettings ClanBossSettings { get; set; }

        /// <summary>
        /// Builds a string unit id from an int id and an evolve level.
        /// </summary>
        string GetUnitId(int id, int evolve);

        Unit GetBaseUnit(int id);

        Champion GetBaseChampion(int id);

        Spell GetSpellById(int id);

        string GetEnemyChampionArtId(EnemyChampion champion);

        /// <summary>
        /// Both colors are nullable, so a relation can be requested when either side has no color.
        /// </summary>
        float GetColorRelation(ColorType? attacking, ColorType? attacked);

        /// <summary>
        /// The damage bonus is an int, while GetHealMatchBonus returns a float for the same kind of
        /// count.
        /// </summary>
        int GetDamageMatchBonus(int count);

        float GetHealMatchBonus(int count);

        /// <summary>
        /// isBase switches between two ways of computing the bonus from the current bonus and the
        /// additional count.
        /// </summary>
        int GetBonusForAdditional(int currentBonus, int additCount, bool isBase);

        int GetCascadeBonus(int cascadeCount);

        string GetRarityType(int rarityLevel);

        ClanBoss GetClanBoss(int id);
    }
}
