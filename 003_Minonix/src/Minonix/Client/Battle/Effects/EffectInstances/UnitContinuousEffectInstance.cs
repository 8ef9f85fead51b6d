/*
 * Base for unit effects that last over several turns. It starts RemainingDuration at the effect's
 * duration, which EffectManager counts down, and adds Remove, RefreshEffect and Restore on top of
 * the apply flow of UnitEffectInstance.
 */
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
    public abstract class UnitContinuousEffectInstance<T> : UnitEffectInstance<T>, IUnitContinuousEffectInstance where T : UnitInstanceParameters
    {
        protected UnitContinuousEffectInstance(T parameters, IEffectAnimationManager animationManager) :
            base(parameters, animationManager)
        {
            RemainingDuration = parameters.Effect.Duration;
        }

        public int RemainingDuration { get; set; }

        public void Remove()
        {
            _animationManager.StopAnimation(Animation, Unit);
            OnRemove();
        }

        /// <summary>
        /// Undoes the effect, restarts the countdown, then reruns OnApply with the current
        /// animation through OnEffectApplyEvent, which also completes the instance.
        /// </summary>
        public virtual void RefreshEffect()
        {
            OnRemove();
            RemainingDuration = Parameters.Effect.Duration;
            OnEffectApplyEvent(Animation);
        }

        protected abstract void OnRemove();

        /// <summary>
        /// Replays the apply animation, so OnApply runs again once the animation reaches its apply
        /// event.
        /// </summary>
        public void Restore()
        {
            PlayAnimation();
        }
    }
}
