/*
 * Two selectable reward kinds: Unit at 0 and Spell at 1.
 */
namespace Minonix.Common.Types
{
    public enum ChampionLevelUpSelectionRewardType
    {
        Unit,

        Spell
    }
}
