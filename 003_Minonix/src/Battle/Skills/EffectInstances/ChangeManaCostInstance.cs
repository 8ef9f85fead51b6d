/*
 * Sets the mana cost of cards held by one or both players when a ChangeManaCost effect is applied.
 * The constructor copies the new cost, the faction filter and the target side from the effect.
 * OnApply chooses the holder's side, the opposing side or both, and the overloads below walk each
 * chosen player's hand and deck. Through CommonEffectInstance the instance completes straight
 * after applying.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Motor.Shared.Enums;
using Minonix.Client.Battle;
using Minonix.Client.Battle.Models;
using Minonix.Client.Battle.Players;
using Minonix.Client.Common.ModelsExt;
using Minonix.Client.Battle.Type;

namespace Battle.Skills.EffectInstances
{
    public sealed class ChangeManaCostInstance : CommonEffectInstance
    {
        private readonly IBattleField _battleField;

        public ChangeManaCostInstance(IBattleField battleField, EffectInstanceParameters parameters)
            : base(parameters)
        {
            // Used unchanged for every matching card. The list overload assigns it directly as the
            // card's cost, and the array overload passes it to ChangeManaCost.
            ManaCost = parameters.Effect.Amount;
            FactionType = parameters.Effect.TargetSettings.FactionType;
            TargetSide = parameters.Effect.TargetSettings.TargetSide;
            _battleField = battleField;
        }

        public int ManaCost { get; private set; }

        public TargetSide TargetSide { get; private set; }

        public FactionType FactionType { get; private set; }

        public override EffectType[] SupportedEffectTypes
        {
            get { return new[] { EffectType.ChangeManaCost }; }
        }

        protected override void OnApply()
        {
            // Friend means the side of the effect holder's model and Enemy means its opponent; All
            // runs both branches. Any other TargetSide value changes no cards.
            if (TargetSide == Motor.Shared.Enums.TargetSide.All || TargetSide == Motor.Shared.Enums.TargetSide.Friend)
            {
                ChangeCardManaCost(_battleField.GetSideModel(EffectEvent.TargetAdditionalInfo.Holder.Model.BattleFieldSide).Player);
            }
            if (TargetSide == Motor.Shared.Enums.TargetSide.All || TargetSide == Motor.Shared.Enums.TargetSide.Enemy)
            {
                ChangeCardManaCost(_battleField.GetSideModel(EffectEvent.TargetAdditionalInfo.Holder.Model.BattleFieldSide.GetOpponentSide()).Player);
            }
        }

        private void ChangeCardManaCost(List<GameCard> cards)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                if (FactionType.Contains(cards[i].Color))
                    cards[i].ManaCost = ManaCost;
            }
        }

        private void ChangeCardManaCost(BaseCard[] cards)
        {
            for (var i = 0; i < cards.Length; i++)
            {
                // Empty array slots are skipped so the color lookup never touches a null card.
                if (cards[i] == null) continue;
                if (FactionType.Contains(cards[i].GameCard.Color))
                    cards[i].ChangeManaCost(ManaCost);
            }
        }

        private void ChangeCardManaCost(IPlayerController player)
        {
            // The hand is processed first, then the deck. Each goes to whichever overload matches
            // its collection type.
            ChangeCardManaCost(player.HandCards);
            ChangeCardManaCost(player.Deck);
        }
    }
}
