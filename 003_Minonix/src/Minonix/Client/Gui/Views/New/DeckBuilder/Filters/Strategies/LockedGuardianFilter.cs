/*
 * Passes only units whose Available flag is false, so available units are left out of the locked
 * view.
 */
namespace Minonix.Client.Gui.Views.New.DeckBuilder.Filters.Strategies
{
    using Minonix.Client.Common.Models;

    /// <summary>
    /// Фильтр на все заблокированные карты
    /// </summary>
    public sealed class LockedGuardianFilter : ICardFilterStrategy<GameUnit>
    {
        public bool Available(GameUnit guardian)
        {
            return !guardian.Available;
        }
    }
}
