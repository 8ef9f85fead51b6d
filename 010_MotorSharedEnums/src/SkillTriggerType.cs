/*
 * Skill trigger events with explicit, non-contiguous numbers; gaps such as 3, 8 and 12 have no
 * name, so casting them gives unnamed values.
 */
namespace Motor.Shared.Enums
{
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
		Critical = 18,
		StartOfTurn = 21,
		MatchingStonesGTE = 22,
		StartOfBattle = 23,
		EndOfTurn = 24,
		GetsDamage = 25,
		Attacks = 26
	}
}
