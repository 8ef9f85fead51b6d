/*
 * Orders guardians by current evolve rarity alone, lowest first; equal rarity compares as 0 with
 * no further tie-break.
 */
using Minonix.Client.Common.Models;

namespace Minonix.Client.Gui.Views.New.DeckBuilder.Sorting.Guardians
{
    public sealed class LockedCardComparer : ICardComparer<GameUnit>
    {
        #region Implementation of IComparer<in GameGuardian>

        public int Compare(GameUnit first, GameUnit second)
        {
            int firstRarity = first.CurrentEvolve.Rarity;
            int secondRarity = second.CurrentEvolve.Rarity;
            return firstRarity.CompareTo(secondRarity);
        }

        #endregion
    }
}
