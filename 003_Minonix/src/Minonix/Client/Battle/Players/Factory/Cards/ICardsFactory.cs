/*
 * Supplies the cards of the player on a given battlefield side.
 */
using Minonix.Client.Battle.Players.Domain;
using Minonix.Client.Battle.Type;

namespace Minonix.Client.Battle.Players.Factory.Cards
{
    public interface ICardsFactory
    {
        PlayerCards GetCards(BattleFieldSide battleFieldSide);
    }
}
