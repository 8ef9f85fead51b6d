/*
 * Spell filter strategy whose Available returns true for any spell, leaving the list unfiltered.
 */
namespace Minonix.Client.Gui.Views.New.DeckBuilder.Filters.Strategies
{
    using Minonix.Client.Common.Models;

    /// <summary>
    /// Фильтр на все заклинания
    /// </summary>
    public sealed class AllSpellFilter : ICardFilterStrategy<GameSpell>
    {
        public bool Available(GameSpell spell)
        {
            return true;
        }
    }
}
