namespace Minonix.Client.Battle.Card.Handler.Unit
{
    /// <summary>
    /// The bot summons into a free cell picked with the battle's seeded random.
    /// </summary>
    public class AiUnitCardHandler : UnitCardHandler
    {
        public AiUnitCardHandler(IBattleField battleField) : base(battleField)
        {
        }

        protected override void ChooseCell(BaseCard card)
        {
            PlaceUnit(card, GetFreeCell(BattleField, card));
        }
    }
}
