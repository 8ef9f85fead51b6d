/*
 * Chooses a target automatically for a computer-controlled player. Attacks pick the unit with the
 * fewest current hit points, Healthpoints effects pick the lowest hit point ratio, and any other
 * effect type picks at random. The choice is reported at once and always as a success, even when
 * there are no candidates.
 */
using System.Collections.Generic;
using Battle.Targets.Domain;
using Minonix.Client.Battle.BattleFields;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Core;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Targets.Selectors.Selectable
{
    public sealed class AiTargetSelector : SelectableTargetSelector
    {
        public AiTargetSelector(IBattleField battleField) 
            : base(battleField)
        {
        }

        protected override void SelectTarget(Effect effect, TargetAdditionalInfo info, IPlayerController player, List<IUnitController> targets)
        {
            IUnitController unit = null;
            if (targets.Count > 0)
            {
                int index = 0;
                switch (effect.EffectType)
                {
                    case EffectType.Attack:
                        // Sorting in ascending order puts the lowest value at index 0. The
                        // caller's list is reordered in place.
                        targets.Sort((u1, u2) => u1.Model.CurrentHp.CompareTo(u2.Model.CurrentHp));
                        break;
                    case EffectType.Healthpoints:
                        // This ranks by the share of health left, not by raw points. For example,
                        // 30 of 100 (0.3) sorts before 50 of 60 (about 0.83).
                        targets.Sort((u1, u2) => (u1.Model.CurrentHp / (float)u1.Model.MaxHp).CompareTo(u2.Model.CurrentHp / (float)u2.Model.MaxHp));
                        break;
                    default:
                        index = BattleRandom.Instance.Next(0, targets.Count);
                        break;
                }
                unit = targets[index];
            }
            // With an empty list, unit stays null, so a success with no units is reported.
            OnSelectUnit(true, unit);
        }
    }
}
