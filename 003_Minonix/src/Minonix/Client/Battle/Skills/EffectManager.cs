/*
 * Keeps the list of active unit state effects and runs their life cycle. ResolveSkillEffect builds
 * instances through EffectCreator, records the unit state ones and applies each of them. The
 * turn-complete handler counts their durations down, and UnitDestroyed and
 * RemoveAllUnitStateEffects drop the instances tied to a unit. Those three paths undo effects
 * through RemoveUnitStateEffect, so a singleton effect type is only undone when its last instance
 * on the unit goes. The constructor subscribes to BattleGame.Instance, so that instance must exist
 * before a manager is created.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.Skills.EffectInstances;
using Minonix.Common.Types;
using UnityEngine;

namespace Minonix.Client.Battle.Skills
{
    internal class EffectManager
    {
        private EffectCreator _effectCreator;
        private List<UnitStateEffectInstance> _unitsStateEffectsInstances;

        public EffectManager()
        {
            _effectCreator = new EffectCreator();
            _unitsStateEffectsInstances = new List<UnitStateEffectInstance>();

            BattleGame.Instance.OnTurnCompelte += OnTurnCompelte;
        }

        public void ResolveSkillEffect(SkillEvent skillEvent, int effectIndex)
        {
            // A null result means the creator produced nothing for this effect, so nothing is
            // applied.
            IEffectInstance[] instances = _effectCreator.CreateEffect(skillEvent, effectIndex);
            if (instances == null)
            {
                return;
            }
            var effect = skillEvent.Skill.SkillEffects[effectIndex];
            
            Debug.Log(string.Format("[SKILLS] Resolving skill effect: {0}", effect.EffectType));
            foreach (var instance in instances)
            {
                var unitStateEfInst = instance as UnitStateEffectInstance;
                if (unitStateEfInst != null)
                {
                    // An instance counts as the same as an earlier one when it hits the same unit
                    // from the same holder, skill and effect; the old one is undone and dropped first so
                    // the effect is refreshed rather than stacked.
                    var oldInstance = _unitsStateEffectsInstances.Find(inst => inst.Unit == unitStateEfInst.Unit &&
                        inst.SkillEvent.SkillHolder == unitStateEfInst.SkillEvent.SkillHolder &&
                        inst.SkillEvent.Skill == skillEvent.Skill &&
                        inst.EffectIndex == unitStateEfInst.EffectIndex);
                    if (oldInstance != null)
                    {
                        oldInstance.Remove();
                        _unitsStateEffectsInstances.Remove(oldInstance);
                    }
                    _unitsStateEffectsInstances.Add(unitStateEfInst);
                }
                // Instances that are not unit state effects are applied but not recorded, so
                // nothing in this manager ever removes them.
                instance.Apply();
            }
        }

        public void UnitDestroyed(Unit unit)
        {
            // Iterates from the end so that RemoveAt does not shift the indexes still to be
            // visited.
            for (int i = _unitsStateEffectsInstances.Count - 1; i >= 0; i--)
            {
                var instance = _unitsStateEffectsInstances[i];
                // Because && binds tighter than ||, an instance goes when its holder is the
                // destroyed unit and the skill triggers automatically, or when it sits on the
                // destroyed unit. Other skills from that holder keep running.
                if (instance.SkillEvent.SkillHolder == unit && instance.SkillEvent.Skill.Trigger.TriggerType == SkillTriggerType.Automatic ||
                    instance.Unit == unit)
                {
                    // RemoveUnitStateEffect runs while the instance is still in the list, which
                    // its singleton count relies on.
                    RemoveUnitStateEffect(instance);
                    _unitsStateEffectsInstances.RemoveAt(i);
                    continue;
                }

                // Surviving instances drop their references to the destroyed unit, so later code
                // sees null for the initiator or holder.
                if (instance.SkillEvent.Initiator == unit)
                {
                    instance.SkillEvent.Initiator = null;
                }
                if (instance.SkillEvent.SkillHolder == unit)
                {
                    instance.SkillEvent.SkillHolder = null;
                }
            }
        }

        public void RemoveAllUnitStateEffects(Unit unit)
        {
            for (int i = _unitsStateEffectsInstances.Count - 1; i >= 0; i--)
            {
                var instance = _unitsStateEffectsInstances[i];
                if (instance.Unit != unit)
                {
                    continue;
                }
                RemoveUnitStateEffect(instance);
                _unitsStateEffectsInstances.Remove(instance);
            }
        }

        public List<UnitStateEffectInstance> GetUnitEffects(Unit unit)
        {
            // FindAll returns a new list, so later changes in the manager do not show in it, and
            // removing from it removes no effect.
            var unitEffects = _unitsStateEffectsInstances.FindAll(instance => instance.Unit == unit);
            return unitEffects;
        }

        /// <summary>
        /// The side flag is ignored: every completed turn, from either side, counts each timed
        /// instance down by one. Example: with Duration 2, RemainingDuration goes 2, 1, 0, and the
        /// instance is removed after the second completed turn.
        /// </summary>
        private void OnTurnCompelte(bool isLeftSide)
        {
            for (int i = _unitsStateEffectsInstances.Count - 1; i >= 0; i--)
            {
                var instance = _unitsStateEffectsInstances[i];
                // Effects with a Duration of zero or less, such as those CheckAndFix sets on
                // automatic skills, never expire by turns.
                if (instance.SkillEvent.Skill.SkillEffects[instance.EffectIndex].Duration <= 0)
                {
                    continue;
                }
                instance.RemainingDuration--;
                if (instance.RemainingDuration <= 0)
                {
                    RemoveUnitStateEffect(instance);
                    _unitsStateEffectsInstances.Remove(instance);
                }
            }
        }

        private void RemoveUnitStateEffect(UnitStateEffectInstance effectInstance)
        {
            var effect = effectInstance.SkillEvent.Skill.SkillEffects[effectInstance.EffectIndex];
            // Non-singleton types are undone per instance, so two Protect instances on a unit each
            // take back their own amount.
            if (!effect.EffectType.IsSingleton())
            {
                effectInstance.Remove();
                return;
            }

            // The count includes the instance being removed, because callers take it out of the
            // list only afterwards. Example: with two Freeze instances on a unit, removing the
            // first counts 2 and leaves the unit frozen, while removing the second counts 1 and
            // calls Remove.
            int effCount = _unitsStateEffectsInstances.FindAll(e => e.Unit == effectInstance.Unit &&
                effect.EffectType == e.SkillEvent.Skill.SkillEffects[e.EffectIndex].EffectType).Count;
            if (effCount == 1)
            {
                effectInstance.Remove();
            }
        }
    }
}
