/*
 * Guardian filter strategy whose Available returns true for any unit, leaving the list unfiltered.
 */
namespace Minonix.Client.Gui.Views.New.DeckBuilder.Filters.Strategies
{
    using Minonix.Client.Common.Models;

    /// <summary>
    /// Фильтр на всех стражей
    /// </summary>
    public sealed class AllGuardianFilter : ICardFilterStrategy<GameUnit>
    {
        public bool Available(GameUnit guardian)
        {
            return true;
        }
    }
}
