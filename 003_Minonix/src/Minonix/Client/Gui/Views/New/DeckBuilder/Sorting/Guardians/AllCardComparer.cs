/*
 * Orders guardians: available ones come before locked ones, and among available ones, new ones
 * come first. Next comes rarity, highest first for available guardians and lowest first for locked
 * ones. Equal rarity falls back to level, highest first.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Common.Models.Extensions;

namespace Minonix.Client.Gui.Views.New.DeckBuilder.Sorting.Guardians
{
    public sealed class AllCardComparer : ICardComparer<GameUnit>
    {
        #region Implementation of IComparer<in GameGuardian>

        public int Compare(GameUnit first, GameUnit second)
        {
            if (!first.Available && second.Available) return 1;
            if (first.Available && !second.Available) return -1;
            
            if (first.Available && second.Available) { 
                if (!first.IsNew() && second.IsNew()) return 1;
                if (first.IsNew() && !second.IsNew()) return -1;
            }

            int firstRarity = first.CurrentEvolve.Rarity;
            int secondRarity = second.CurrentEvolve.Rarity;
            int rarityComp = firstRarity.CompareTo(secondRarity);
            if (rarityComp != 0)
            {
                // Both guardians have the same availability here, so checking first alone decides
                // the direction; for example, available rarities 3 and 1 put 3 first.
                if (first.Available)
                {
                    return -rarityComp;
                }
                return rarityComp;
            }
            int firstLevel = first.Level;
            int secondLevel = second.Level;
            return -firstLevel.CompareTo(secondLevel);
        }
        #endregion
    }
}
