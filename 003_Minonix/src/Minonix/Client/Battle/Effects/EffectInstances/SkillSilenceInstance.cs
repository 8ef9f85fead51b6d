/*
 * Skill silence for a unit. On apply it takes the unit's positive add-skill effects away through
 * the effect manager and removes every native skill from the unit's skill list, telling the skill
 * resolver about each one. On remove it restores the surviving add-skill effects, with their time
 * shortened by how long the silence lasted, and puts the native skills back. Like SilenceInstance,
 * it receives forwarded UnitDestroyed and RemoveSkillEffect calls from EffectManager while it
 * holds removed effects.
 */
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Unit;
using Motor.Model;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
    public sealed class SkillSilenceInstance : UnitContinuousEffectInstance<UnitInstanceParameters>
    {
        private readonly IEffectManager _effectManager;
        private List<AddSkillInstance> _removedAddSkillEffects;

        public SkillSilenceInstance(UnitInstanceParameters parameters, IEffectAnimationManager animationManager, IEffectManager effectManager) : base(parameters, animationManager)
        {
            _effectManager = effectManager;
        }

        public override EffectType[] SupportedEffectTypes
        {
            get { return new[] { EffectType.SkillSilence }; }
        }

        /// <summary>
        /// Refreshing only restarts the countdown. The base version would run OnRemove and OnApply
        /// again, re-adding and then removing the native skills and rebuilding the stored list.
        /// </summary>
        public override void RefreshEffect()
        {
            RemainingDuration = Parameters.Effect.Duration;
        }

        /// <summary>
        /// Only AddSkillPositive removals matter here, since that is the only type stored in this
        /// list.
        /// </summary>
        public void RemoveSkillEffect(IUnitController skillHolder, Skill skill, EffectType effectType)
        {
            if (_removedAddSkillEffects == null || effectType != EffectType.AddSkillPositive)
                return;

            for (int i = _removedAddSkillEffects.Count - 1; i >= 0; i--)
            {
                var unitState = _removedAddSkillEffects[i];
                if (ReferenceEquals(unitState.EffectEvent.EffectHolder, skillHolder) &&
                    ReferenceEquals(unitState.EffectEvent.TargetAdditionalInfo.Skill, skill))
                {
                    _removedAddSkillEffects.RemoveAt(i);
                }
            }
        }

        public void UnitDestroyed(IUnitController unit)
        {
            if (_removedAddSkillEffects == null)
                return;

            for (int i = 0; i < _removedAddSkillEffects.Count; i++)
            {
                var unitState = _removedAddSkillEffects[i];
                if (ReferenceEquals(unitState.EffectEvent.EffectHolder, unit))
                    unitState.EffectEvent.EffectHolder = null;
            }
        }

        protected override void OnApply()
        {
            // The manager returns the general instance type, so Cast requires every matched
            // instance to be an AddSkillInstance.
            _removedAddSkillEffects = _effectManager.RemoveEffects(instance =>
                ReferenceEquals(instance.Unit, Unit) && instance.Effect.EffectType == EffectType.AddSkillPositive).Cast<AddSkillInstance>().ToList();

            // Native skills are removed one by one so the resolver can react to each removed
            // skill.
            foreach (var skill in Unit.Model.NativeSkills)
            {
                Unit.Model.Skills.Remove(skill);
                BattleGame.Instance.SkillResolver.ProcessRemovedSkill(Unit, skill);
            }
        }

        protected override void OnRemove()
        {
            if (_removedAddSkillEffects != null && _removedAddSkillEffects.Count > 0)
            {
                // Elapsed turns: duration minus what remains, for example 3 minus 0 on natural
                // expiry.
                var remainingDuration = Parameters.Effect.Duration - RemainingDuration;
                foreach (var instance in _removedAddSkillEffects)
                {
                    // Non-positive durations are restored unchanged. Timed effects whose time ran
                    // out during the silence are discarded rather than restored.
                    if (instance.Effect.Duration > 0)
                    {
                        instance.RemainingDuration -= remainingDuration;
                        if (instance.RemainingDuration <= 0)
                            continue;
                    }

                    _effectManager.RestoreEffect(instance);
                }
            }

            // Native skills go back after the restored add-skill effects, then the resolver
            // processes the unit's added skills in a single call.
            Unit.Model.Skills.AddRange(Unit.Model.NativeSkills);
            BattleGame.Instance.SkillResolver.ProcessAddedSkills(Unit);
        }
    }
}
