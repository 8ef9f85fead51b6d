/*
 * Plays and stops effect animations on a unit for a battlefield side, choosing the animation from
 * an effect, a name or a skill trigger type, and exposes the animation factory it works with.
 */
using System;

using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;

using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.Animation
{
    public interface IEffectAnimationManager
    {
        IEffectAnimationFactory AnimationFactory { get; }

        /// <summary>
        /// The optional callback receives the played EffectAnimation; the trigger-type overload
        /// takes no callback.
        /// </summary>
        void PlayAnimation(Effect effect, IUnitController target, BattleFieldSide side, Action<EffectAnimation> effectApplyAction = null);

        void PlayAnimation(string animationName, IUnitController target, BattleFieldSide side, bool muteSound, Action<EffectAnimation> effectApplyAction = null);

        void PlayAnimation(SkillTriggerType type, IUnitController target, BattleFieldSide side);

        void StopAnimation(EffectAnimation effectAnimation, IUnitController unit);

        void StopAllAnimation(IUnitController unit);
    }
}
