/*
 * Base for effects that act on targets. Each constructor replaces the TargetSettings built by
 * Effect with a new one built from the same model object.
 */
using BaseEffect = Motor.Model.Effect.BaseEffect;
using TargetEffectBase = Motor.Model.Effect.TargetEffect;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class TargetEffect : Effect
    {
        /// <summary>
        /// Overload resolution passes the model type itself here, so the TargetSettings constructor
        /// for the target type can be chosen.
        /// </summary>
        public TargetEffect(TargetEffectBase effect) : base(effect)
        {
            TargetSettings = new Targets.Domain.TargetSettings(effect);
        }

        public TargetEffect(BaseEffect effect) : base(effect)
        {
            TargetSettings = new Targets.Domain.TargetSettings(effect);
        }
    }
}
