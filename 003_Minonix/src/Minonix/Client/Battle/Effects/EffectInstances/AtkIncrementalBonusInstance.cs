/*
 * Gives a unit an attack bonus that grows by the original amount on each apply, while remove takes
 * the whole accumulated amount back off the unit.
 */
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
    public class AtkIncrementalBonusInstance : UnitContinuousEffectInstance<AtkBonusParameters>
    {
        private readonly int _bonus; // original bonus
        /// <summary>
        /// Holds the total currently added to the unit. With a bonus of 2: apply raises the total
        /// to 2 and adds 2; remove takes 2 off; a second apply raises the total to 4 and adds 4, so
        /// the unit ends up holding 4.
        /// </summary>
        private int  _cumulativeBonus;  // actual value of bonus

        public AtkIncrementalBonusInstance(AtkBonusParameters parameters, IEffectAnimationManager animationManager)
            : base(parameters, animationManager)
        {
            _bonus = parameters.Bonus;
        }

        public override EffectType[] SupportedEffectTypes
        {
            get { return new[] { EffectType.IncrementalAtkBonus }; }
        }

        public override void RefreshEffect()
        {
            // Refreshing takes the current total off the unit, restarts the duration and replays
            // the animation. The total itself is kept, so the next apply builds on it.
            OnRemove();
            RemainingDuration = Parameters.Effect.Duration;
            PlayAnimation();
        }

        protected override void OnApply()
        {
            _cumulativeBonus += _bonus;
            Unit.ChangeAtkBonus(_cumulativeBonus);
        }

        protected override void OnRemove()
        {
            Unit.ChangeAtkBonus(-_cumulativeBonus);
        }
    }
}
