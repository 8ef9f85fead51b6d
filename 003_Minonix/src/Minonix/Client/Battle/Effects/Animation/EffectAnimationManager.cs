/*
 * Starts effect animations for units and keeps track of looping ones per unit and name. The three
 * PlayAnimation overloads all end in the string overload. It asks the factory for an instance and
 * starts it. It plays the default sound unless muted, then records the instance if it loops.
 * StopAnimation and StopAllAnimation remove those records and call Remove on the instances.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Sounds;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.Animation
{
    public class EffectAnimationManager : IEffectAnimationManager
    {
        /// <summary>
        /// Per unit, maps animation name to the looping instance now playing; only looping
        /// animations with a non-null target are stored.
        /// </summary>
        private readonly Dictionary<IUnitController, Dictionary<string, EffectAnimation>> _unitsAnimations;

        public EffectAnimationManager(IBattleField battleField)
        {
            AnimationFactory = new EffectAnimationFactory(battleField);
            this._unitsAnimations = new Dictionary<IUnitController, Dictionary<string, EffectAnimation>>();
        }

        public IEffectAnimationFactory AnimationFactory { get; private set; }

        /// <summary>
        /// Trigger-type animations are always played with the sound muted.
        /// </summary>
        public void PlayAnimation(SkillTriggerType type, IUnitController target, BattleFieldSide side)
        {
            string animationName = AnimationFactory.GetDefaultAnimation(type);
            PlayAnimation(animationName, target, side, true);
        }

        public void PlayAnimation(Effect effect, IUnitController target, BattleFieldSide side, System.Action<EffectAnimation> effectApplyAction = null)
        {
            string animationName = AnimationFactory.GetEffectAnimation(effect);
            PlayAnimation(animationName, target, side, effect.EffectAnimation.MuteSound, effectApplyAction);
        }

        /// <summary>
        /// On reconnect, or with no name, the name becomes empty and is still passed on. If the
        /// same name already loops on this target, nothing new starts. If the factory returns null,
        /// nothing starts either. In both cases the callback is still invoked, with null, so
        /// callers are not left waiting.
        /// </summary>
        public void PlayAnimation(string animationName, IUnitController target, BattleFieldSide side, bool muteSound, System.Action<EffectAnimation> effectApplyAction = null)
        {
            if (string.IsNullOrEmpty(animationName) || BattleGame.Instance.Reconnect)
            {
                animationName = string.Empty;
            }

            Dictionary<string, EffectAnimation> unitAnimations;
            if (target != null && this._unitsAnimations.TryGetValue(target, out unitAnimations) && unitAnimations.ContainsKey(animationName))
            {
                if (effectApplyAction != null)
                {
                    effectApplyAction(null);
                }
                return;
            }

            var effectAnimation = AnimationFactory.GetEffectAnimation(animationName);

            if (effectAnimation == null)
            {
                if (effectApplyAction != null)
                {
                    effectApplyAction(null);
                }
                return;
            }

            effectAnimation.PlayAnimation(animationName, side, target, effectApplyAction);

            if (!muteSound)
            {
                SoundController.Instance.PlayOneShot(effectAnimation.DefaultSoundId, 0f);
            }

            // The duplicate check above guarantees Add below never meets an existing key for this
            // target.
            if (target != null && effectAnimation.Looping)
            {
                if (!this._unitsAnimations.TryGetValue(target, out unitAnimations))
                {
                    unitAnimations = new Dictionary<string, EffectAnimation>();
                    this._unitsAnimations.Add(target, unitAnimations);
                }

                unitAnimations.Add(animationName, effectAnimation);
            }
        }

        /// <summary>
        /// The record is removed before Remove is called. This way a later play of the same name on
        /// this unit is not mistaken for a duplicate.
        /// </summary>
        public void StopAnimation(EffectAnimation effectAnimation, IUnitController unit)
        {
            if (effectAnimation != null)
            {
                Dictionary<string, EffectAnimation> unitAnimations;
                if (unit != null && this._unitsAnimations.TryGetValue(unit, out unitAnimations) && unitAnimations.ContainsKey(effectAnimation.AnimationName))
                {
                    unitAnimations.Remove(effectAnimation.AnimationName);
                }

                effectAnimation.Remove();
            }
        }

        /// <summary>
        /// Unit entries are cleared here, so later plays of those names on this unit can run again.
        /// </summary>
        public void StopAllAnimation(IUnitController unit)
        {
            Dictionary<string, EffectAnimation> unitAnimations;

            if (unit != null && this._unitsAnimations.TryGetValue(unit, out unitAnimations))
            {
                foreach (var animation in unitAnimations)
                {
                    if (animation.Value != null)
                    {
                        animation.Value.Remove();
                    }
                }

                this._unitsAnimations.Remove(unit);
            }
        }
    }
}
