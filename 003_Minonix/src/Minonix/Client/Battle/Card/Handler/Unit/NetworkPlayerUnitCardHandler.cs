using Minonix.Client.Battle.Models;
using Minonix.Client.Network;

namespace Minonix.Client.Battle.Card.Handler.Unit
{
    /// <summary>
    /// In PvP the chosen cell is sent to the server first; the guardian is summoned once the
    /// server accepts the cast, otherwise the card goes back to the hand.
    /// </summary>
    public class NetworkPlayerUnitCardHandler : PlayerUnitCardHandler
    {
        private readonly IBattleManager _battleManager;

        public NetworkPlayerUnitCardHandler(IBattleField battleField, IBattleManager battleManager) : base(battleField)
        {
            _battleManager = battleManager;
        }

        protected override void OnCellChosen(BaseCard card, int cellIndex)
        {
            _battleManager.CastEntity(card.GameCard.Id, (int)GameCardType.Unit, cellIndex,
                success => PlaceUnit(card, cellIndex),
                fail => ReturnCard(card));
        }
    }
}
