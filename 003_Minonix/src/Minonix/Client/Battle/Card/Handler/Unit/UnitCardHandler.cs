using Minonix.Client.Battle.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.ToastNotifications;

namespace Minonix.Client.Battle.Card.Handler.Unit
{
    /// <summary>
    /// Summons the guardian of a unit card into a free cell of its owner's side. How the cell is
    /// chosen is up to the derived handler; a card that cannot be used goes back to the hand.
    /// </summary>
    public abstract class UnitCardHandler : CardHandler
    {
        protected readonly IBattleField BattleField;

        protected UnitCardHandler(IBattleField battleField) : base(battleField)
        {
            BattleField = battleField;
        }

        public override void ApplyCard(BaseCard card)
        {
            base.ApplyCard(card);

            if (CanUseCard(card))
            {
                ChooseCell(card);
            }
            else
            {
                ReturnCard(card);
            }
        }

        public override bool CanUseCard(BaseCard card, bool withNotify = true)
        {
            if (card == null || card.GameCard.Unit == null || card.GameCard.Type != GameCardType.Unit)
                return false;

            if (!card.IsCharged)
            {
                Notify(ToastNotificationType.NotEnoughMana, withNotify);
                return false;
            }

            var units = BattleField.GetSideModel(card.Player.BattleFieldSide).Units;
            for (int i = 0; i < units.Length; i++)
            {
                if (units[i] == null)
                    return true;
            }

            Notify(ToastNotificationType.NoPlace, withNotify);
            return false;
        }

        protected abstract void ChooseCell(BaseCard card);

        /// <summary>
        /// The guardian appears first, then the card counts as resolved (as a spell card's effects
        /// come before it) and flies away; the battle's card count then sees the guardian on the field.
        /// </summary>
        protected void PlaceUnit(BaseCard card, int cellIndex)
        {
            BattleField.CreateUnit(card.GameCard.Unit, card.Player, cellIndex);
            ResolveCard(card);
            card.Disappear();
        }

        protected void ReturnCard(BaseCard card)
        {
            card.ReturnCardToHand();
            ResolveCard(card);
        }

        protected static int GetFreeCell(IBattleField battleField, BaseCard card)
        {
            var units = battleField.GetSideModel(card.Player.BattleFieldSide).Units;
            var free = new System.Collections.Generic.List<int>();
            for (int i = 0; i < units.Length; i++)
            {
                if (units[i] == null)
                    free.Add(i);
            }

            return free.Count == 0 ? -1 : free[BattleRandom.Instance.Next(0, free.Count)];
        }
    }
}
