/*
 * Base flow for effects aimed at one unit. Apply plays the effect's animation; when the animation
 * reports its apply event, the subclass's OnApply runs and the instance completes. A null unit or
 * one at zero HP gets no effect, and the instance completes at once.
 */
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Unit;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
    public abstract class UnitEffectInstance<T> : EffectInstance<UnitInstanceParameters>, IUnitEffectInstance where T : UnitInstanceParameters
    {
        protected readonly IEffectAnimationManager _animationManager;
        protected EffectAnimation Animation;

        protected UnitEffectInstance(T parameters, IEffectAnimationManager animationManager) : base(parameters)
        {
            Unit = parameters.Unit;
            _animationManager = animationManager;
        }

        public abstract override EffectType[] SupportedEffectTypes { get; }

        public IUnitController Unit { get; protected set; }

        public sealed override void Apply()
        {
            PlayAnimation();
        }

        protected void PlayAnimation()
        {
            if (Unit != null && Unit.Model.CurrentHp > 0)
            {
                // On reconnect the animation is skipped and the effect is applied immediately with
                // no animation.
                if (BattleGame.Instance.Reconnect)
                    OnEffectApplyEvent(null);
                else
                {
                    OnStartAnimationPlaying();
                    _animationManager.PlayAnimation(Effect, Unit, EffectEvent.TargetAdditionalInfo.BattleFieldSide, OnEffectApplyEvent);
                }
            }
            else
                Complete();
        }

        protected void OnEffectApplyEvent(EffectAnimation effectAnimation)
        {
            // Checked again because this runs later as the animation callback, after
            // PlayAnimation's own check.
            if (Unit != null && Unit.Model.CurrentHp > 0)
            {
                Animation = effectAnimation;
                OnApply();
                OnCompleteEffect();
            }
            else
                Complete();
        }

        /// <summary>
        /// Subclasses can override this to delay completion past OnApply.
        /// </summary>
        protected virtual void OnCompleteEffect()
        {
            Complete();
        }

        protected virtual void OnStartAnimationPlaying()
        {
        }

        protected abstract void OnApply();
    }
}
