using System.Collections.Generic;
using Minonix.Client.Network;
using Motor.Shared;

namespace Minonix.Client.Battle.Card.Handler.Unit
{
    /// <summary>
    /// The opponent's cell comes with the server's cast message, which arrives before the card is
    /// thrown; a card with no known cell goes to a free one.
    /// </summary>
    public class NetworkOpponentUnitCardHandler : UnitCardHandler
    {
        private readonly IBattleManager _battleManager;
        private readonly Dictionary<ObjectId, int> _castCells = new Dictionary<ObjectId, int>();

        public NetworkOpponentUnitCardHandler(IBattleField battleField, IBattleManager battleManager) : base(battleField)
        {
            _battleManager = battleManager;
            _battleManager.EntityCasted += BattleManagerOnEntityCasted;
        }

        public override void Dispose()
        {
            _battleManager.EntityCasted -= BattleManagerOnEntityCasted;
            base.Dispose();
        }

        protected override void ChooseCell(BaseCard card)
        {
            int cellIndex;
            if (_castCells.TryGetValue(card.GameCard.Id, out cellIndex))
            {
                _castCells.Remove(card.GameCard.Id);
            }
            else
            {
                cellIndex = GetFreeCell(BattleField, card);
            }

            PlaceUnit(card, cellIndex);
        }

        private void BattleManagerOnEntityCasted(ObjectId id, int type, int index)
        {
            _castCells[id] = index;
        }
    }
}
