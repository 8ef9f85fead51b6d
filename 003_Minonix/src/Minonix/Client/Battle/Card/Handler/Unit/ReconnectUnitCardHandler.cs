using Minonix.Client.Battle.Game.Preparators;
using Minonix.Client.Network;

namespace Minonix.Client.Battle.Card.Handler.Unit
{
    /// <summary>
    /// While a PvP battle is replayed after a reconnect, both sides summon into the cell recorded
    /// in the battle history for the card.
    /// </summary>
    public class ReconnectUnitCardHandler : UnitCardHandler
    {
        public ReconnectUnitCardHandler(IBattleField battleField, IBattleManager battleManager) : base(battleField)
        {
        }

        protected override void ChooseCell(BaseCard card)
        {
            var preparator = (PvpReconnectBattlePreparator)BattleGame.Instance.BattlePreparator;
            PlaceUnit(card, preparator.ReconnectHandler.GetCastCardIndex(card.GameCard.Id));
        }
    }
}
