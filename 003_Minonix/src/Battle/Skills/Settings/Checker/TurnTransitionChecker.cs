/*
 * Decides whether a StartOfTurn or EndOfTurn skill fires on a turn change. The initiator must be a
 * leader, the holder's side must suit the trigger's TargetSide, and the turn number derived from
 * the round must be a multiple of the trigger's Amount.
 */
using Battle.Skills.Settings.Domain;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Utils.Logger;
using Motor.Model;
using Motor.Shared.Enums;

namespace Battle.Skills.Settings.Checker
{
    public class TurnTransitionChecker : SkillTriggerChecker<TurnTransitionSettings>
    {
        public TurnTransitionChecker(IEffectAnimationManager effectAnimationManager)
            : base(effectAnimationManager) { }

        protected override bool Check(SkillTrigger skillTrigger, TurnTransitionSettings settings)
        {
            if (!settings.SkillInitiator.Model.IsLeader)
            {
                LogService.Error(this, "non-leader initiator");
                return false;
            }

            // A zero Amount is rejected here because the integer modulo at the end would throw
            // DivideByZeroException.
            if (skillTrigger.Amount == 0)
            {
                LogService.Error(this, "End of turn checker, Amount couldn't be 0(zero).");
                return false;
            }

            bool isSameSide = settings.SkillHolder.Player.BattleFieldSide == settings.SkillInitiator.Player.BattleFieldSide;
            
            bool check = isSameSide;

            // Enemy never passes. TargetSide values not listed keep the same-side default set
            // above.
            switch (skillTrigger.TargetSide)
            {
                case TargetSide.Enemy:
                    return false;
                case TargetSide.Ally:
                    check = isSameSide;
                    break;
                case TargetSide.All:
                    check = true;
                    break;
            }

            if (!check)
            {
                return false;
            }

            // Two rounds make one turn: rounds 1 and 2 give turn 1, and rounds 3 and 4 give turn
            // 2. So with Amount 2 the skill passes in rounds 3 and 4 but not in 1 or 2.
            var currentTurn = (int)((settings.Round + 1) / 2.0);

            return currentTurn % skillTrigger.Amount == 0;
        }
    }
}
