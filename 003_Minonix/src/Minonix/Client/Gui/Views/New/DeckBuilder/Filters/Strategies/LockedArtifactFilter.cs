/*
 * Passes only artifacts with a Count of zero: an artifact with Count 0 is shown, and one with
 * Count 1 is not.
 */
namespace Minonix.Client.Gui.Views.New.DeckBuilder.Filters.Strategies
{
    using Minonix.Client.Common.Models;

    /// <summary>
    /// Фильтр на заблокированные карты
    /// </summary>
    public sealed class LockedArtifactFilter : ICardFilterStrategy<GameArtifact>
    {
        public bool Available(GameArtifact artifact)
        {
            return artifact.Count == 0;
        }
    }
}
