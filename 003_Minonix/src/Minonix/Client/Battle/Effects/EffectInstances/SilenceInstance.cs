/*
 * Silence for a unit. When it lands, it asks the effect manager to take the unit's
 * champion-modifier, positive add-skill, pacify and frostbite effects off the unit, and it keeps
 * them in its own list. When it ends, it shortens their time by the turns the silence lasted and
 * gives the survivors back to the manager. While it holds that list, EffectManager forwards unit
 * deaths and skill removals here so the stored effects stay in step with the active ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Unit;
using Motor.Model;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
    public sealed class SilenceInstance : UnitContinuousEffectInstance<UnitInstanceParameters>
    {
        private readonly IEffectManager _effectManager;
        /// <summary>
        /// Effects taken from the unit in OnApply. Null before the silence is applied and after
        /// OnRemove has given them back.
        /// </summary>
        private List<IUnitContinuousEffectInstance> _removedEffectInstances;

        /// <summary>
        /// Only these types are stripped when the silence lands. EffectManager separately blocks
        /// new effects of any type Helpers.IsPositive accepts while a Silence is active on the
        /// unit.
        /// </summary>
        private readonly HashSet<EffectType> _positiveEffectTypes = new HashSet<EffectType>
        {
            EffectType.ChampionModifier,
            EffectType.AddSkillPositive,
            EffectType.Pacify,
            EffectType.Frostbite
        };

        public SilenceInstance(UnitInstanceParameters parameters, IEffectAnimationManager effectAnimationManager, IEffectManager effectManager) : base(parameters, effectAnimationManager)
        {
            _effectManager = effectManager;
        }

        public override EffectType[] SupportedEffectTypes
        {
            get { return new[] { EffectType.Silence }; }
        }

        /// <summary>
        /// Drops stored effects from the given holder and skill that support the type, so OnRemove
        /// won't restore an effect whose source skill was removed meanwhile. Iterates backward
        /// because of RemoveAt.
        /// </summary>
        public void RemoveSkillEffect(IUnitController skillHolder, Skill skill, EffectType effectType)
        {
            if (_removedEffectInstances == null)
                return;

            for (int i = _removedEffectInstances.Count - 1; i >= 0; i--)
            {
                var unitState = _removedEffectInstances[i];
                if (ReferenceEquals(unitState.EffectEvent.EffectHolder, skillHolder) &&
                    ReferenceEquals(unitState.EffectEvent.TargetAdditionalInfo.Skill, skill) &&
                    unitState.SupportedEffectTypes.Contains(effectType))
                {
                    _removedEffectInstances.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Clears the holder on stored effects cast by a destroyed unit, as
        /// EffectManager.UnitDestroyed does for active ones.
        /// </summary>
        public void UnitDestroyed(IUnitController unit)
        {
            if (_removedEffectInstances == null)
                return;

            for (int i = 0; i < _removedEffectInstances.Count; i++)
            {
                var unitState = _removedEffectInstances[i];
                if (ReferenceEquals(unitState.EffectEvent.EffectHolder, unit))
                    unitState.EffectEvent.EffectHolder = null;
            }
        }

        protected override void OnApply()
        {
            _removedEffectInstances = _effectManager.RemoveEffects(instance =>
                ReferenceEquals(instance.Unit, Unit) &&
                _positiveEffectTypes.Contains(instance.Effect.EffectType));
        }

        protected override void OnRemove()
        {
            if (_removedEffectInstances == null)
                return;

            // This is the number of turns the silence has lasted, not what is left. Duration 3
            // with 1 left gives 2; on natural expiry RemainingDuration is 0, so the full 3 is
            // subtracted.
            var remainingDuration = Parameters.Effect.Duration - RemainingDuration;
            foreach (var instance in _removedEffectInstances)
            {
                // Effects with a non-positive duration don't count down and are restored as they
                // were. A timed effect that would have run out during the silence is dropped: 2
                // left minus 2 elapsed gives 0, so it is not restored; 4 left comes back with 2.
                if (instance.Effect.Duration > 0)
                {
                    instance.RemainingDuration -= remainingDuration;
                    if (instance.RemainingDuration <= 0)
                        continue;
                }

                _effectManager.RestoreEffect(instance);
            }

            // Clearing the list turns later forwarded calls into no-ops.
            _removedEffectInstances = null;
        }
    }
}
