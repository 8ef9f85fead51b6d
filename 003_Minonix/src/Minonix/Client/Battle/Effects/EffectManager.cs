/*
 * Runs battle effects. Effect events are queued and handled one at a time: each event's effects
 * are resolved in order through the effect factory, and every instance the factory returns is
 * applied in turn, with each step starting from the previous instance's completion. Continuous
 * unit effects stay in an active list, count down on every turn completion and are removed when
 * they expire. Removal of singleton types waits until no instance of that type remains on the
 * unit. Unit deaths and skill removals are also passed to silence instances, and the callers'
 * callbacks fire once the queue empties or an effect is cancelled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Effects.EffectInstances;
using Minonix.Client.Battle.Targets;
using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Common.Models;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Model;
using Motor.Shared.Enums;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Battle.Effects
{
    public class EffectManager : IEffectManager
    {
        /// <summary>
        /// BeginEffects fires only on the change from idle to processing; EndEffects fires when the
        /// queue finishes or is cancelled.
        /// </summary>
        public event Action BeginEffects;
        public event Action EndEffects;
        public event Action<EffectEvent> EventProcessingStarted;
        public event Action<IEffectInstance[], SelectedTargets> EffectCreated;
        public event Action<EffectEvent> EventProcessingFinished;

        private BattleGame _battleGame;
        private IEffectFactory _effectFactory;
        public IEffectAnimationManager AnimationManager { get; private set; }
        public bool IsProcessing { get; private set; }

        public IEffectFactory Factory
        {
            get { return _effectFactory; }
        }

        /// <summary>
        /// Continuous effects currently in force on units, in the order they were added.
        /// </summary>
        private List<IUnitContinuousEffectInstance> _unitEffectInstances;
        /// <summary>
        /// Singleton-type instances already taken out of the active list whose Remove has not run
        /// yet.
        /// </summary>
        private List<IUnitContinuousEffectInstance> _pendingRemovalUnitEffectInstances;
        private Queue<EffectEvent> _effectEventQueue;
        /// <summary>
        /// Null while idle. ApplyEffects starts processing only in that state.
        /// </summary>
        private EffectEvent _currentEffectEvent;
        /// <summary>
        /// Index into the current event's Effects. It is set to -1 so that the first increment
        /// selects 0.
        /// </summary>
        private int _currentEffectIndex;
        private IEffectInstance[] _effectInstances;
        /// <summary>
        /// Cursor into _effectInstances, the instances created for the current effect.
        /// </summary>
        private int _currentInstance;
        /// <summary>
        /// Targets of the current effect, handed to the factory for the next effect of the same
        /// event.
        /// </summary>
        private SelectedTargets _selectedTargets;
        /// <summary>
        /// Callbacks from every ApplyEffects call made during one run, all invoked together once
        /// when the run ends.
        /// </summary>
        private event Action<bool> CompleteAllEffectsEvent;

        public EffectManager(BattleGame battleGame, ITargetManager targetManager, IBattleField battleField, IEffectAnimationManager animationManager)
        {
            _battleGame = battleGame;
            AnimationManager = animationManager;
            _effectFactory = new EffectFactory(targetManager, battleField, this, animationManager);
            _unitEffectInstances = new List<IUnitContinuousEffectInstance>();
            _pendingRemovalUnitEffectInstances = new List<IUnitContinuousEffectInstance>();
            _effectEventQueue = new Queue<EffectEvent>();
            // Turn completion drives the duration countdown; Dispose detaches the handler.
            _battleGame.OnTurnCompelte += OnTurnCompelte;
        }
            
        /// <summary>
        /// While a run is in progress this only enqueues; the event is reached when the ones before
        /// it finish. For example, two calls during one run queue two events, and both callbacks
        /// get the same result when the run ends.
        /// </summary>
        public void ApplyEffects(EffectEvent effectEvent, Action<bool> completeAllEffects = null)
        {
            if (!IsProcessing && BeginEffects != null)
                BeginEffects();
            CompleteAllEffectsEvent += completeAllEffects;
            IsProcessing = true;
            _effectEventQueue.Enqueue(effectEvent);

            if (_currentEffectEvent == null)
                CastNextEffectEvent();
        }

        /// <summary>
        /// Puts a previously removed instance straight back into the active list and replays it.
        /// This bypasses CastNextEffectInstance, so there is no merging with existing effects and
        /// no silence check.
        /// </summary>
        public void RestoreEffect(IUnitContinuousEffectInstance instance)
        {
            _unitEffectInstances.Add(instance);
            instance.Restore();
        }

        public void UnitDestroyed(IUnitController unit)
        {
            // Iterates backward because RemoveUnitStateEffect shrinks the list. Effects on the
            // dead unit are removed; effects it cast on others keep running with the holder
            // cleared.
            for (int i = _unitEffectInstances.Count - 1; i >= 0; i--)
            {
                var unitState = _unitEffectInstances[i];
                if (ReferenceEquals(unitState.Unit, unit))
                    RemoveUnitStateEffect(unitState);
                else if (ReferenceEquals(unitState.EffectEvent.EffectHolder, unit))
                    unitState.EffectEvent.EffectHolder = null;
            }

            // Pending singleton instances get their holder reference cleared too.
            for (int i = 0; i < _pendingRemovalUnitEffectInstances.Count; i++)
            {
                var unitState = _pendingRemovalUnitEffectInstances[i];
                if (ReferenceEquals(unitState.EffectEvent.EffectHolder, unit))
                    unitState.EffectEvent.EffectHolder = null;
            }

            // Silence instances hold effects outside the active list, so they need the same
            // treatment.
            for (int i = 0; i < _unitEffectInstances.Count; i++)
            {
                if (_unitEffectInstances[i] is SilenceInstance)
                    ((SilenceInstance)_unitEffectInstances[i]).UnitDestroyed(unit);
                else if (_unitEffectInstances[i] is SkillSilenceInstance)
                    ((SkillSilenceInstance)_unitEffectInstances[i]).UnitDestroyed(unit);
            }

            AnimationManager.StopAllAnimation(unit);
        }

        public void RemoveSkillEffect(IUnitController skillHolder, Skill skill, EffectType effectType)
        {
            // Removes active effects from that holder and skill that support the type, iterating
            // backward because removal shrinks the list.
            for (int i = _unitEffectInstances.Count - 1; i >= 0; i--)
            {
                var unitState = _unitEffectInstances[i];
                if (ReferenceEquals(unitState.EffectEvent.EffectHolder, skillHolder) &&
                    ReferenceEquals(unitState.EffectEvent.TargetAdditionalInfo.Skill, skill) &&
                    unitState.SupportedEffectTypes.Contains(effectType))
                {
                    RemoveUnitStateEffect(unitState);
                }
            }

            // Then purges the same effects from silence instances so they won't be restored later.
            for (int i = 0; i < _unitEffectInstances.Count; i++)
            {
                if (_unitEffectInstances[i] is SilenceInstance)
                    ((SilenceInstance)_unitEffectInstances[i]).RemoveSkillEffect(skillHolder, skill, effectType);
                else if (_unitEffectInstances[i] is SkillSilenceInstance)
                    ((SkillSilenceInstance)_unitEffectInstances[i]).RemoveSkillEffect(skillHolder, skill, effectType);
            }
        }

        public List<IUnitContinuousEffectInstance> RemoveEffects(Predicate<IUnitContinuousEffectInstance> match)
        {
            // Matches are collected first so that removal doesn't disturb the search. The list
            // comes back in active-list order for the caller to keep.
            var removedEffects = _unitEffectInstances.FindAll(match);

            foreach (var removedEffect in removedEffects)
            {
                RemoveUnitStateEffect(removedEffect);
            }

            return removedEffects;
        }

        public List<IUnitContinuousEffectInstance> GetUnitEffects(IUnitController unit)
        {
            var effects = _unitEffectInstances.FindAll(instance => instance.Unit == unit);
            return effects;
        }

        public void Dispose()
        {
            _battleGame.OnTurnCompelte -= OnTurnCompelte;
        }

        private void CompleteAllEffects(bool succeed)
        {
            // Cleared before the callbacks run, so that an ApplyEffects call made from inside one
            // starts a fresh run.
            _currentEffectEvent = null;
            LogService.Log(this, LogType.Skill, "Finish List Effects");
            IsProcessing = false;
            if (EndEffects != null)
                EndEffects();
            // Callbacks are detached before they are invoked, so any registered during invocation
            // belong to the next run.
            var completeAllEffectsEvent = CompleteAllEffectsEvent;
            CompleteAllEffectsEvent = null;
            if (completeAllEffectsEvent != null)
            {
                completeAllEffectsEvent(succeed);
            }
        }

        private void CastNextEffectEvent()
        {
            // Announces the end of the event just finished, if there is one.
            if (_currentEffectEvent != null && EventProcessingFinished != null)
                EventProcessingFinished(_currentEffectEvent);
            if (_effectEventQueue.Count > 0)
            {
                _currentEffectEvent = _effectEventQueue.Dequeue();
                if (EventProcessingStarted != null)
                    EventProcessingStarted(_currentEffectEvent);
                _currentEffectIndex = -1;
                // Null because the first effect of an event has no previous targets.
                CastNextEffect(null);
            }
            else
            {
                CompleteAllEffects(true);
            }
        }

        private void CastNextEffect(SelectedTargets prevEffectSelectedTargets)
        {
            _currentEffectIndex++;
            // All effects of the event are done, so processing moves to the next event.
            if (_currentEffectIndex >= _currentEffectEvent.Effects.Count)
            {
                CastNextEffectEvent();
            } 
            else 
            {
                ResolvelEffects(_currentEffectEvent, _currentEffectIndex, prevEffectSelectedTargets);
            }
        }

        private void ResolvelEffects(EffectEvent effectEvent, int effectIndex, SelectedTargets prevEffectSelectedTargets)
        {
            // The factory answers through OnCreatedEffect or OnCancelEffect.
            _effectFactory.CreateEffectInstance(effectEvent, effectIndex, prevEffectSelectedTargets, OnCreatedEffect, OnCancelEffect);
        }

        /// <summary>
        /// A cancel ends the whole run: the remaining queued events are dropped and the callbacks
        /// receive false.
        /// </summary>
        private void OnCancelEffect()
        {
            if (_currentEffectEvent != null && EventProcessingFinished != null)
                EventProcessingFinished(_currentEffectEvent);
            _effectEventQueue.Clear();
            CompleteAllEffects(false);
        }

        private void OnCreatedEffect(IEffectInstance[] effectInstances, SelectedTargets selectedTargets)
        {
            if (EffectCreated != null)
                EffectCreated(effectInstances, selectedTargets);
            // EffectCreated has already fired. With no instances, the next effect starts right
            // away using these targets.
            if (effectInstances == null || effectInstances.Length == 0)
            {
                OnComplete(selectedTargets);
                return;
            }

            var effect = _currentEffectEvent.Effects[_currentEffectIndex];
            LogService.Log(this, LogType.Skill, "[SKILLS] Resolving skill effect: {0}", effect.EffectType);

            _effectInstances = effectInstances;
            _currentInstance = 0;
            _selectedTargets = selectedTargets;
            CastNextEffectInstance();
        }

        private void CastNextEffectInstance()
        {
            // Every instance of this effect is done, so processing continues with the next effect.
            if (_currentInstance > _effectInstances.Length - 1)
            {
                OnComplete(_selectedTargets);
                return;
            }

            var instance = _effectInstances[_currentInstance];

            var effectInstance = instance as IUnitEffectInstance;

            if (effectInstance != null)
            {
                var targetUnit = effectInstance.Unit;
                // A positive effect aimed at a unit with an active Silence is skipped: it
                // completes without being applied.
                bool isSilence = _unitEffectInstances.Exists(inst => inst.Unit == targetUnit && inst.Effect.EffectType == EffectType.Silence);
                if (isSilence && Helpers.IsPositive(effectInstance.Effect.EffectType))
                {
                    EffectInstanceOnComplete(instance);
                    return;
                }

                // These three types are skipped on units whose champion is a ClanGameChampion.
                if (effectInstance.Effect.EffectType == EffectType.Silence ||
                    effectInstance.Effect.EffectType == EffectType.ChampionDodgeModifier ||
                    effectInstance.Effect.EffectType == EffectType.SkillSilence)
                {
                    if (targetUnit.Model.GameChampion is ClanGameChampion)
                    {
                        EffectInstanceOnComplete(instance);
                        return;
                    }
                }
            }


            var unitContEffInst = instance as IUnitContinuousEffectInstance;
            if (unitContEffInst != null)
            {
                // An existing effect with the same unit and the same holder that supports the
                // current effect's type is refreshed, instead of a second instance being added.
                var existEffect = _unitEffectInstances.Find(inst => inst.Unit == unitContEffInst.Unit
                                                                    && inst.EffectEvent.EffectHolder == unitContEffInst.EffectEvent.EffectHolder
                                                                    && inst.SupportedEffectTypes.Contains(_currentEffectEvent.Effects[_currentEffectIndex].EffectType));
                if (existEffect != null)
                {
                    // Add-skill instances that support both add-skill types merge only for the
                    // same skill. A holder granting skill 5 and then skill 7 gets two instances;
                    // granting skill 5 twice gives one refreshed instance.
                    if (existEffect.SupportedEffectTypes.Contains(EffectType.AddSkillNegative) && existEffect.SupportedEffectTypes.Contains(EffectType.AddSkillPositive))
                    {
                        var AddSkill1 = existEffect.Effect as AddSkillEffect;
                        var AddSkill2 = unitContEffInst.Effect as AddSkillEffect;
                        if (AddSkill1 != null && AddSkill2 != null)
                        {
                            if (AddSkill1.SkillId != AddSkill2.SkillId)
                                existEffect = null;
                        }
                    }
                }

                if (existEffect != null)
                {
                    // The new instance is discarded. The refreshed one stands in for it, and the
                    // cursor advances at once.
                    existEffect.RefreshEffect();
                    EffectInstanceOnComplete(existEffect);
                }
                else
                {
                    // The instance is added to the active list and then applied; the cursor
                    // advances when the instance reports completion.
                    _unitEffectInstances.Add(unitContEffInst);
                    instance.OnComplete += EffectInstanceOnComplete;
                    instance.Apply();
                }
            }
            else
            {
                // Effects that are not continuous unit effects are applied but not kept in the
                // active list.
                instance.OnComplete += EffectInstanceOnComplete;
                instance.Apply();
            }
        }

        private void EffectInstanceOnComplete(IEffectInstance effectInstance)
        {
            // The handler is unsubscribed first, so it advances the cursor at most once per
            // subscription. Skipped and refreshed instances call it directly, which makes
            // advancing synchronous and recursive in those cases.
            effectInstance.OnComplete -= EffectInstanceOnComplete;
            _currentInstance++;
            CastNextEffectInstance();
        }

        private void OnComplete(SelectedTargets selectedTargets)
        {
            CastNextEffect(selectedTargets);
        }

        /// <summary>
        /// Runs on every turn completion, whatever the side or round.
        /// </summary>
        private void OnTurnCompelte(bool isLeftSide, int round)
        {
            for (int i = _unitEffectInstances.Count - 1; i >= 0; i--)
            {
                // Only positive durations count down; other effects stay until they are removed
                // some other way. An effect with duration 2 expires on the second turn completion
                // after it was added.
                if (_unitEffectInstances[i].Effect.Duration > 0)
                {
                    var unitState = _unitEffectInstances[i];
                    unitState.RemainingDuration -= 1;

                    if (unitState.RemainingDuration <= 0)
                        RemoveUnitStateEffect(_unitEffectInstances[i]);
                }
            }
        }

        private void RemoveUnitStateEffect(IUnitContinuousEffectInstance effectInstance)
        {
            _unitEffectInstances.Remove(effectInstance);

            var effect = effectInstance.Effect;

            // Non-singleton effects are undone immediately.
            if (!Helpers.IsSingleton(effect.EffectType))
                effectInstance.Remove();
            else
            {
                // Singleton removal is deferred: the instance waits in the pending list.
                _pendingRemovalUnitEffectInstances.Add(effectInstance);
                // True when no instance of this type is left on the unit. For example, with two
                // Silences on one unit, the first removal only goes to pending and the unit stays
                // silenced; the second finds none left, and both get Remove, newest first.
                var hasEffectInstance = !_unitEffectInstances.Exists(e => e.Unit == effectInstance.Unit && effect.EffectType == e.Effect.EffectType);
                if (hasEffectInstance)
                {
                    // Every pending instance is removed here, whatever its unit or type.
                    for (int i = _pendingRemovalUnitEffectInstances.Count - 1; i >= 0; i--)
                    {
                        _pendingRemovalUnitEffectInstances[i].Remove();
                        _pendingRemovalUnitEffectInstances.RemoveAt(i);
                    }
                }
            }
        }
    }

    public static class Helpers
    {
        /// <summary>
        /// Types whose removal RemoveUnitStateEffect defers until the last instance of that type on
        /// the unit goes.
        /// </summary>
        public static bool IsSingleton(this EffectType effectType)
        {
            switch (effectType)
            {
                case EffectType.Silence:
                case EffectType.SkillSilence:
                case EffectType.AlphaMale:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsPrivate(this SkillTriggerType triggerType)
        {
            switch (triggerType)
            {
                case SkillTriggerType.CastsSpell:
                case SkillTriggerType.Attacks:
                case SkillTriggerType.GetsDamage:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// These are the types CastNextEffectInstance blocks on silenced units. Unknown types are
        /// logged as errors and count as positive.
        /// </summary>
        public static bool IsPositive(this EffectType effectType)
        {
            switch (effectType)
            {
                case EffectType.ChampionModifier:
                case EffectType.ChampionRangedDamageModifier:
                case EffectType.ControlledDamage:
                case EffectType.ChampionDodgeModifier:
                case EffectType.Pacify:
                case EffectType.Frostbite:
                case EffectType.AddSkillPositive:
                case EffectType.RandomCast:
                case EffectType.ZooStrengh:
                case EffectType.RandomEmotion:
                case EffectType.ChampionController:
                case EffectType.AddEmojiAnimation:
                case EffectType.BodyPoint:
                    return true;
                case EffectType.Awake:
                case EffectType.Deblock:
                case EffectType.SkillSilence:
                case EffectType.Stun:
                case EffectType.AddSkillNegative:
                case EffectType.Silence:
                case EffectType.AlphaMale:
                    return false;
                default:
                    LogService.Error(typeof(Helpers), LogType.Effect, "unhandled effect type: {0}", effectType);
                    return true;
            }
        }
    }
}
