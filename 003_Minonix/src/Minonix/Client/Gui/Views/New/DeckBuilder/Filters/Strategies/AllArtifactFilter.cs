/*
 * Artifact filter strategy that accepts every artifact, so the list it filters stays whole.
 */
namespace Minonix.Client.Gui.Views.New.DeckBuilder.Filters.Strategies
{
    using Minonix.Client.Common.Models;

    /// <summary>
    /// Фильтр на все артефакты
    /// </summary>
    public sealed class AllArtifactFilter : ICardFilterStrategy<GameArtifact>
    {
        public bool Available(GameArtifact artifact)
        {
            return true;
        }
    }
}
