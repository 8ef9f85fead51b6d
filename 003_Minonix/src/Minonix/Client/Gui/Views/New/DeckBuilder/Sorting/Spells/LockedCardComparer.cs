/*
 * Orders spells by current evolve rarity alone, lowest first; equal rarity compares as 0 with no
 * further tie-break.
 */
using Minonix.Client.Common.Models;

namespace Minonix.Client.Gui.Views.New.DeckBuilder.Sorting.Spells
{
    public sealed class LockedCardComparer : ICardComparer<GameSpell>
    {
        #region Implementation of IComparer<in GameSpell>

        public int Compare(GameSpell first, GameSpell second)
        {
            int firstRarity = first.CurrentEvolve.Rarity;
            int secondRarity = second.CurrentEvolve.Rarity;
            return firstRarity.CompareTo(secondRarity);
        }

        #endregion
    }
}
