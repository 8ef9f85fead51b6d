/*
 * Hands out pooled effect animation objects, one pool per animation name, and works out which
 * animation name an effect should use. The first request for a name loads its prefab from the
 * asset manager at the path built by GetEffectAnimationPath. It then wraps the prefab in an
 * expandable pool whose factory method clones it and attaches the battle field, and caches that
 * pool. Later requests for the same name reuse the cached pool.
 */
using Minonix.Client.Battle.Effects;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.Domain;
using EffectAnimation = Minonix.Client.Battle.Effects.Animation.EffectAnimation;
using Minonix.Client.Common;
using Minonix.Client.Core.Pool;
using Minonix.Client.Core.Pool.Strategies;
using Minonix.Utils.Logger;
using Motor.Shared.Enums;
using System;
using System.Collections.Generic;
using UnityEngine;
using Logger = Minonix.Utils.Logger;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Battle.Effects
{
    public class EffectAnimationFactory : IEffectAnimationFactory
    {
        private readonly IBattleField _battleField;
        private readonly Dictionary<string, ExpandablePoolItems<EffectAnimation>> _animationPools;

        public EffectAnimationFactory(IBattleField battleField)
        {
            _battleField = battleField;
            _animationPools = new Dictionary<string, ExpandablePoolItems<EffectAnimation>>();
        }

        public EffectAnimation GetEffectAnimation(string animationName)
        {
            // A null or empty name returns null without touching the pools.
            if (String.IsNullOrEmpty(animationName))
            {
                return null;
            }

            ExpandablePoolItems<EffectAnimation> animationPool = null;
            if (!_animationPools.TryGetValue(animationName, out animationPool))
            {
                var animationPrefab = HeroesAssetManager.Instance.GetAsset<EffectAnimation>(GetEffectAnimationPath(animationName));

                // A missing prefab is only logged. The pool is still created and cached under this
                // name, and CreateEffectAnimation returns null when given that missing prefab.
                if (animationPrefab == null)
                {   
                    LogService.Error(this, LogType.Game, "Assetbundle {0} effect animation is null.", animationName);
                }
                animationPool = new ExpandablePoolItems<EffectAnimation>(CreateEffectAnimation, new object[] { animationPrefab }, new ActivationItemStrategy<EffectAnimation>());
                _animationPools.Add(animationName, animationPool);
            }

            return animationPool.GetItem();
        }

        public string GetEffectAnimation(Effect effect)
        {
            string animation = effect.EffectAnimation.CustomAnimation;
            // The custom name is the result unless the effect is flagged to use the default
            // animation. In that case the name comes from the effect type instead.
            if (effect.EffectAnimation.IsDefaultAnimation)
            {
                animation = GetDefaultAnimation(effect.EffectType);
            }

            return animation;
        }

        public string GetDefaultAnimation(EffectType type)
        {
            return EffectAnimationConstance.GetDefaulAnimation(type);
        }

        public string GetDefaultAnimation(SkillTriggerType type)
        {
            return EffectAnimationConstance.GetDefaulAnimation(type);
        }

        public string GetEffectAnimationPath(string effectAnimationName)
        {
            // For a name such as Fire this builds Effects/Fire/animation/Fire.prefab, so the name
            // serves as both the folder and the file name.
            return "Effects/" + effectAnimationName + "/animation/" + effectAnimationName + ".prefab";
        }

        private EffectAnimation CreateEffectAnimation(object[] parameters)
        {
            // Index 0 holds the prefab, the only element of the array given to the pool in
            // GetEffectAnimation. A null prefab skips the clone and is returned as null.
            var effectAnimation = parameters[0] as EffectAnimation;
            if (effectAnimation != null)
            {
                effectAnimation = UnityEngine.Object.Instantiate(effectAnimation);
                effectAnimation.BattleField = _battleField;
            }
            return effectAnimation;
        }
    }
}
