/*
 * Orders spells like the guardian comparer: available before locked, and new before not new among
 * available ones. Then rarity decides, highest first for available spells and lowest first for
 * locked ones. There is no level tie-break, so equal rarity returns 0.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Common.Models.Extensions;

namespace Minonix.Client.Gui.Views.New.DeckBuilder.Sorting.Spells
{
    public sealed class AllCardComparer : ICardComparer<GameSpell>
    {
        #region Implementation of IComparer<in GameSpell>

        public int Compare(GameSpell first, GameSpell second)
        {
            if (!first.Available && second.Available) return 1;
            if (first.Available && !second.Available) return -1;

            if (first.Available && second.Available)
            {
                if (!first.IsNew() && second.IsNew()) return 1;
                if (first.IsNew() && !second.IsNew()) return -1;
            }

            int firstRarity = first.CurrentEvolve.Rarity;
            int secondRarity = second.CurrentEvolve.Rarity;
            int comparsion = firstRarity.CompareTo(secondRarity);
            // Availability already matches for both here, so first decides the sort direction.
            if (first.Available)
            {
                return -comparsion;
            }

            return comparsion;
        }
        #endregion
    }
}
