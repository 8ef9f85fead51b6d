/*
 * Resolves effect animations: animation names come from an effect or from default lookups by
 * effect type or trigger type, and a name yields either an animation object or an asset path.
 */
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.Domain;
using EffectAnimation = Minonix.Client.Battle.Effects.Animation.EffectAnimation;
using Minonix.Client.Battle.Type;

using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects
{
    public interface IEffectAnimationFactory
    {
        EffectAnimation GetEffectAnimation(string animationName);

        string GetEffectAnimation(Effect effect);

        string GetDefaultAnimation(EffectType type);

        string GetDefaultAnimation(SkillTriggerType type);

        string GetEffectAnimationPath(string effectAnimationName);
    }
}
