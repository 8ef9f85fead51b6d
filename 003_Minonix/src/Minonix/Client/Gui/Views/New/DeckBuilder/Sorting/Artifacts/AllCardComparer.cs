/*
 * Orders artifacts: owned ones (Count above zero) come before unowned ones, then higher rarity
 * comes first. Example: two owned artifacts of rarity 3 and 1 put the rarity 3 one first.
 */
using Minonix.Client.Common.Models;

namespace Minonix.Client.Gui.Views.New.DeckBuilder.Sorting.Artifacts
{
    public sealed class AllCardComparer : ICardComparer<GameArtifact>
    {
        #region Implementation of IComparer<in GameArtifact>

        public int Compare(GameArtifact first, GameArtifact second)
        {
            if (first.Count == 0 && second.Count > 0)
            {
                return 1;
            }
            if (first.Count > 0 && second.Count == 0)
            {
                return -1;
            }

            return -first.Rarity.CompareTo(second.Rarity);
        }
        #endregion
    }
}
