namespace Minonix.Client.Battle.Card.Handler.Unit
{
    /// <summary>
    /// The local player taps one of the highlighted free cells; a dropped selection returns the
    /// card to the hand.
    /// </summary>
    public class PlayerUnitCardHandler : UnitCardHandler
    {
        private BaseCard _card;

        public PlayerUnitCardHandler(IBattleField battleField) : base(battleField)
        {
        }

        public override void Dispose()
        {
            BattleField.CellSelected -= BattleFieldOnCellSelected;
            base.Dispose();
        }

        protected override void ChooseCell(BaseCard card)
        {
            _card = card;
            BattleField.CellSelected += BattleFieldOnCellSelected;
            BattleField.HighlightFreeCells(card.Player.BattleFieldSide);
        }

        protected virtual void OnCellChosen(BaseCard card, int cellIndex)
        {
            PlaceUnit(card, cellIndex);
        }

        private void BattleFieldOnCellSelected(int cellIndex)
        {
            BattleField.CellSelected -= BattleFieldOnCellSelected;
            var card = _card;
            _card = null;
            BattleField.ClearCellHighlight(card.Player.BattleFieldSide);

            if (cellIndex < 0)
            {
                ReturnCard(card);
                return;
            }

            OnCellChosen(card, cellIndex);
        }
    }
}
