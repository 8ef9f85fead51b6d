namespace Minonix.Client.Gui.Views.New.DeckBuilder.Filters.Strategies
{
    using Minonix.Client.Common.Models;

    /// <summary>
    /// Фильтр на все заблокированные карты
    /// </summary>
    public sealed class LockedSpellFilter : ICardFilterStrategy<GameSpell>
    {
        /// <summary>
        /// A spell counts as locked when it is not available.
        /// </summary>
        public bool Available(GameSpell spell)
        {
            return !spell.Available;
        }
    }
}
