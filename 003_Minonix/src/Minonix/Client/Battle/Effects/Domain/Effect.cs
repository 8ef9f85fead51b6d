/*
 * Base client effect with its Amount, Duration, value type, effect type, target settings and
 * animation options. Its constructor builds TargetSettings and EffectAnimation from the model
 * effect, and subclasses fill in the rest. The EffectAnimation class here only holds options and
 * is not the pooled EffectAnimation component.
 */
using Motor.Model.Effect;
using Motor.Shared.Enums;
using BaseEffect = Motor.Model.Effect.BaseEffect;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class Effect
    {
        public Effect(BaseEffect effect)
        {
            // Subclasses may replace or change this object after the constructor returns.
            TargetSettings = new Targets.Domain.TargetSettings(effect);
            EffectType = effect.Type;

            EffectAnimation = new EffectAnimation(effect.MuteAnimationSound, effect.UseDefaultAnimation, effect.SpecialAnimationId);
        }

        public int Amount { get; protected set; }

        public int Duration { get; protected set; }

        public AmountValueType AmountValue { get; protected set; }

        public EffectType EffectType { get; private set; }

        public Targets.Domain.TargetSettings TargetSettings { get; protected set; }

        public EffectAnimation EffectAnimation { get; private set; }
    }

    /// <summary>
    /// Animation options copied from the model effect. EffectAnimationManager reads MuteSound from
    /// it.
    /// </summary>
    public class EffectAnimation
    {
        public EffectAnimation(bool muteSound, bool isDefaultAnimation, string customAnimation)
        {
            IsDefaultAnimation = isDefaultAnimation;
            CustomAnimation = customAnimation;
            MuteSound = muteSound;
        }

        public bool IsDefaultAnimation { get; private set; }

        public string CustomAnimation { get; private set; }

        public bool MuteSound { get; private set; }
    }
}
