/*
 * Skill trigger kinds with explicit, gapped numbers from 0 to 18; 3, 8, 12, 15 and 17 have no
 * member, so the values are not contiguous.
 */
namespace Minonix.Common.Types
{
    /// <summary>
    /// Skill Trigger of Guardian and Unit
    /// </summary>
    public enum SkillTriggerType
    {
        Automatically = 0,
        Dies = 1,
        Summoned = 2,
        Healed = 4,
        HitBySpell = 5,
        AttacksFriendlyChampion = 6,
        AttacksThisGuardian = 7,
        CastsSpell = 9,
        MatchingStones = 10,
        CreatingCombo = 11,
        ChampionHpBelow = 13,
        ChampionHpAbove = 14,
        Guardian = 16,
		Critical = 18
    }
}
