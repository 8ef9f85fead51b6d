/*
 * Reward kinds granted automatically on champion level-up, numbered 0 through 9.
 */
namespace Motor.Shared.Enums
{
	public enum ChampionLevelUpAutomaticRewardType
	{
		Currency,
		Stats,
		DeckCost,
		UnitsDeckSize,
		SpellsDeckSize,
		Unit,
		Spell,
		Energy,
        Champion,
        ChampionSlot,
	}
}
