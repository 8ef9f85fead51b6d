/*
 * Eight level-up reward kinds, implicitly numbered from Currency at 0 to Energy at 7.
 */
namespace Minonix.Common.Types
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

		Energy
    }
}
