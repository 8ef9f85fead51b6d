/*
 * Turns battle events into skill effects. Event handlers wrap each event in trigger settings and
 * call TriggerHandler, which walks the registered units and their skills. It keeps skills whose
 * trigger type matches and whose settings pass SkillTriggerSettingsManager, then hands an effect
 * event to the effect manager, and successful effects play the skill's animation and sound. The
 * unit list, filled by the constructor and RegisterUnit and trimmed by UnregisterUnit, decides
 * which units can hold firing skills, and Dispose must run to detach the handlers the constructor
 * attaches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Battle.Skills.Settings;
using Battle.Skills.Settings.Domain;
using Battle.Targets.Domain;
using Minonix.Client.Battle.Effects;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Effects.EffectInstances;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.BattleFields;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Settings;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Core;
using Minonix.Client.Sounds;
using Minonix.Utils.Logger;
using Minonix.Core;
using Minonix.Core.Logger;
using Motor.Model;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Skills
{
    public sealed class SkillResolver : IDisposable
    {
        private readonly IEffectManager _effectManager;
        private readonly IBattleField _battleField;
        private readonly SkillTriggerSettingsManager _skillTriggerSettingsManager;

        /// <summary>
        /// Registered skill holders in registration order. TriggerHandler scans only these, so a
        /// unit not in the list never fires skills.
        /// </summary>
        private readonly List<IUnitController> _units = new List<IUnitController>(6);

        public SkillResolver(IBattleField battleField, IEffectManager effectManager, 
                IUnitController[] units)
        {
            _effectManager = effectManager;
            _battleField = battleField;

            _skillTriggerSettingsManager = new SkillTriggerSettingsManager(_effectManager.AnimationManager);

            // These events are static on UnitController, so one subscription covers every unit and
            // keeps this resolver reachable until Dispose removes it.
            UnitController.Summoning += UnitSummoningHandler;
            UnitController.Dying += UnitDyingHandler;
            UnitController.Attacked += AttackedHandler;
            UnitController.StoneHealing += UnitStoneHealingHandler;
            UnitController.DamageReceived += UnitDamageReceivedHandler;
            UnitController.CriticalHitted += UnitCriticalHittedHandler;
            BattleGame.Instance.OnTurnCompelte += OnTurnCompelte;
            
            BattleGame.Instance.BattleField.SpheresProcessor.MatchedStonesTrigger += MatchedStonesTriggerHandler;

            // Null entries and repeats in the passed array are skipped, so each unit is held at
            // most once.
            foreach (var unit in units)
            {
                if (unit == null || this._units.Contains(unit))
                    continue;
                _units.Add(unit);
            }
        }

        public bool IsProcessing
        {
            // Reports the effect manager's state. The resolver itself keeps no busy flag.
            get { return _effectManager.IsProcessing; }
        }

        /// <summary>
        /// Detaches exactly the handlers added in the constructor. Without this call the static
        /// events keep calling this resolver.
        /// </summary>
        public void Dispose()
        {
            UnitController.Summoning -= UnitSummoningHandler;
            UnitController.Dying -= UnitDyingHandler;
            UnitController.Attacked -= AttackedHandler;
            UnitController.StoneHealing -= UnitStoneHealingHandler;
            UnitController.DamageReceived -= UnitDamageReceivedHandler;
            UnitController.CriticalHitted -= UnitCriticalHittedHandler;
            BattleGame.Instance.OnTurnCompelte -= OnTurnCompelte;

            BattleGame.Instance.BattleField.SpheresProcessor.MatchedStonesTrigger -= MatchedStonesTriggerHandler;
        }
        /// <summary>
        /// Fires the Automatically skills of every registered unit with a null initiator, then
        /// StartOfBattle skills with the left champion as initiator. The null settings in the
        /// second call mean no checker is consulted.
        /// </summary>
        public void StartBattle()
        {
            TriggerHandler<ISkillTriggerSettings>(null, SkillTriggerType.Automatically, new AutomaticallySettings(null));
            var leftChampion = _battleField.GetSideModel(BattleFieldSide.Left).Champion;

            TriggerHandler<ISkillTriggerSettings>(leftChampion, SkillTriggerType.StartOfBattle,null);


        }

        /// <summary>
        /// A unit already in the list is ignored, so a repeat call fires nothing.
        /// </summary>
        public void RegisterUnit(UnitController unit)
        {
            if (_units.Contains(unit))
                return;
            var model = unit.Model;
            string unitName = model.GameUnit != null ? model.GameUnit.Name : model.GameChampion.Name;

            LogService.Log(this, LogType.Skill, "[SKILLS] Register unit: {0}", unitName);

            var skills = unit.Model.Skills;
            if (skills.Count > 0)
            {
                string listOfSkills = String.Join(",",
                    (from skill in unit.Model.Skills 
                    select skill.Name).ToArray());

                LogService.Log(this, LogType.Skill, "Skills = {0}", listOfSkills);
            }

            // Here the units already registered are the holders and the new unit is the special
            // target, so their always-on skills reach it.
            TriggerHandler(unit, SkillTriggerType.Automatically, new AutomaticallySettings(unit), unit);
            // Adding the unit between the two passes keeps it out of the first pass. The second
            // pass, limited to this unit as holder, then fires its own Automatically skills once.
            _units.Add(unit);
            TriggerHandler(unit, SkillTriggerType.Automatically, new AutomaticallySettings(unit), null, unit);
        }

        /// <summary>
        /// Fires every Automatically skill the unit holds, with the unit as sole holder and
        /// initiator. The unit must already be registered, since TriggerHandler scans only the
        /// list.
        /// </summary>
        public void ProcessAddedSkills(IUnitController unit)
        {
           UnityEngine.Debug.LogFormat("ProcessAddedSkills unit {0}", unit.Model.IsLeader? unit.Model.GameChampion.Name: unit.Model.GameUnit.Name);
           TriggerHandler(unit, SkillTriggerType.Automatically, new AutomaticallySettings(unit), null, unit);
        }

        /// <summary>
        /// Removing the unit from the list first stops later triggers from using it as a holder.
        /// Its Automatically skills then lose their effects one effect type at a time, and finally
        /// the effect manager is told the unit is gone.
        /// </summary>
        public void UnregisterUnit(UnitController unit)
        {
            var model = unit.Model;
            string unitName = model.GameUnit != null ? model.GameUnit.Name : model.GameChampion.Name;

            LogService.Log(this, LogType.Skill, "[SKILLS] Unregister unit: {0}", unitName);

            _units.Remove(unit);

            var skills = unit.Model.Skills;
            for (int i = 0; i < skills.Count; i++)
            {
                if (skills[i] == null)
                    continue;
                if (skills[i].Trigger.TriggerType == SkillTriggerType.Automatically)
                {
                    for (int j = 0; j < skills[i].SkillEffects.Count; j++)
                    {
                        _effectManager.RemoveSkillEffect(unit, skills[i], skills[i].SkillEffects[j].Type);
                    }
                }
            }

            _effectManager.UnitDestroyed(unit);
        }



        /// <summary>
        /// Only an Automatically skill has its effects removed, with one call per effect type.
        /// Removing a skill of another trigger type changes nothing here.
        /// </summary>
        public void ProcessRemovedSkill(IUnitController skillHolder, Skill removedSkill)
        {
            UnityEngine.Debug.LogFormat("ProcessRemovedSkill {0} holder {1}", removedSkill.Name, skillHolder.Model.IsLeader ? skillHolder.Model.GameChampion.Name: skillHolder.Model.GameUnit.Name);
            if (removedSkill.Trigger.TriggerType == SkillTriggerType.Automatically)
            {
                for (int j = 0; j < removedSkill.SkillEffects.Count; j++)
                {
                    _effectManager.RemoveSkillEffect(skillHolder, removedSkill, removedSkill.SkillEffects[j].Type);
                }
            }
        }

        public List<IUnitContinuousEffectInstance> GetUnitEffects(UnitController unit)
        {
            // Returns null rather than throwing when no effect manager is set, so callers must
            // handle null.
            if (_effectManager == null)
            {
                LogService.Error(this, "[SKILLS] SkillResolver.GetUnitEffects() _effectManager == null");
                return null;
            }

            return _effectManager.GetUnitEffects(unit);
        }

        /// <summary>
        /// Shared core of every event. Each registered unit that passes the holder and privacy
        /// filters is scanned, and each of its skills whose trigger type matches and whose settings
        /// pass the check becomes an effect event that is resolved at once. specificTarget becomes
        /// the SpecialTarget of every created event, and specificHolder restricts holders to that
        /// one unit.
        /// </summary>
        private void TriggerHandler<T>(
                IUnitController initiator,
                SkillTriggerType triggerType,
                [CanBeNull] T skillTriggerSettings,
                IUnitController specificTarget = null,
                IUnitController specificHolder = null) 
            where T : class, ISkillTriggerSettings
        {
            UnityEngine.Debug.LogFormat("TRIGGER {0} initiator '{1}'", triggerType, initiator==null?string.Empty: (initiator.Model.IsLeader? initiator.Model.GameChampion.Name: initiator.Model.GameUnit.Name));

            for (int i = 0; i < _units.Count; i++)
            {
                var unit = _units[i];

                if (specificHolder != null && unit != specificHolder)
                    continue;

                // For trigger types that IsPrivate reports as private, only the initiator's own
                // skills may fire. With a null initiator no unit qualifies.
                if (triggerType.IsPrivate() && unit != initiator)
                    continue;

                var unitModel = unit.Model;

                var skills = unit.Model.Skills;
                for (int j = 0; j < skills.Count; j++)
                {
                    // A null skill slot is logged with the unit's skill id when the model has a
                    // GameUnit, and it is skipped either way.
                    if (skills[j] == null)
                    {
                        if (unitModel.GameUnit != null)
                        {
                            LogService.Error(this, LogType.Skill,
                                    "[SKILLS] Skill with id '{0}' is not found, unit '{1}' ev. {2}",
                                    unitModel.GameUnit.InfoSkillId,
                                    unitModel.GameUnit.Name,
                                    unitModel.GameUnit.EvolveIndex);
                        }
                        continue;
                    }

                    if (skills[j].Trigger.TriggerType != triggerType)
                        continue;

                    // The same settings object is reused across holders, so SkillHolder is set to
                    // the current unit just before the check. Null settings skip the check, and
                    // the skill fires unconditionally.
                    if (skillTriggerSettings != null)
                    {
                        skillTriggerSettings.SkillHolder = unit;
                        if (!_skillTriggerSettingsManager.Check(skills[j].Trigger, skillTriggerSettings))
                            continue;
                    }

                    // The event carries the holder's side plus the initiator, special target,
                    // holder and skill for the effect factory.
                    var targetAdditionalInfo = new TargetAdditionalInfo(unit.Player.BattleFieldSide)
                    {
                        Initiator = initiator,
                        SpecialTarget = specificTarget,
                        Holder = unit,
                        Skill = skills[j]
                    };

                    var effectEvent = _effectManager.Factory.CreateEffectEvent(
                            skills[j].SkillEffects, targetAdditionalInfo);

                    effectEvent.Name = skills[j].Name;

                    ResolveSkill(effectEvent, skills[j]);
                }
            }
        }

        /// <summary>
        /// Summoned fires only for units with a GameUnit and only once BattleGame reports it is
        /// initialised. The settings are null, so no checker runs.
        /// </summary>
        private void UnitSummoningHandler(UnitController unit)
        {
            if (unit.Model.GameUnit == null)
            {
                return;
            }

            if (!BattleGame.Instance.IsInited)
                return;
            TriggerHandler<ISkillTriggerSettings>(unit, SkillTriggerType.Summoned, null);
        }

        /// <summary>
        /// Units whose model lacks a GameUnit never raise Dies. The same guard applies in the
        /// Attacks, Healed and Critical handlers.
        /// </summary>
        private void UnitDyingHandler(UnitController unit)
        {
            if (unit.Model.GameUnit == null)
            {
                return;
            }

            var skillTriggerSettings = new DiesSettings(unit);

            TriggerHandler(unit, SkillTriggerType.Dies, skillTriggerSettings);
        }

        private void AttackedHandler(UnitController unit, IUnitController target)
        {
            if (unit.Model.GameUnit == null)
            {
                return;
            }

            var skillTriggerSettings = new AttacksSettings(unit, target);

            TriggerHandler(unit, SkillTriggerType.Attacks, skillTriggerSettings);
        }

        private void UnitStoneHealingHandler(UnitController unit)
        {
            if (unit.Model.GameUnit == null) return;

            TriggerHandler(unit, SkillTriggerType.Healed, new HealedSettings(unit));
        }

        private void UnitDamageReceivedHandler(UnitController unit)
        {
            // Unlike the other unit handlers, this one filters only null, so units without a
            // GameUnit can still raise GetsDamage.
            if (unit == null)
                return;

            var skillTriggerSettings = new DamageReceivedSettings(unit);

            TriggerHandler(unit, SkillTriggerType.GetsDamage, skillTriggerSettings);
        }

        private void UnitCriticalHittedHandler(UnitController unit)
        {
            if (unit.Model.GameUnit == null)
            {
                return;
            }

            TriggerHandler<ISkillTriggerSettings>(unit, SkillTriggerType.Critical, null);
        }

        /// <summary>
        /// One settings instance serves both passes, so MatchingStones and MatchingStonesGTE skills
        /// are judged on the same count and color. With a null initiator, a trigger type marked
        /// private would match no unit.
        /// </summary>
        private void MatchedStonesTriggerHandler(IPlayerController player, StoneColorType stoneColor, int stoneCount)
        {
            var skillTriggerSettings = new MatchedStonesSettings(player, stoneCount, stoneColor);
            TriggerHandler(null, SkillTriggerType.MatchingStones, skillTriggerSettings);
            TriggerHandler(null, SkillTriggerType.MatchingStonesGTE, skillTriggerSettings);
        }

        /// <summary>
        /// Effects are applied through the effect manager. The skill's animation, on the side
        /// stored in the event's target info, and its sound play only when the callback reports
        /// success.
        /// </summary>
        private void ResolveSkill(EffectEvent effectEvent, Skill skill)
        {

            _effectManager.ApplyEffects(effectEvent, (bool succeed) =>
            {
                if (succeed)
                {

                    PlayAnimation(skill.CommonAnimationId, effectEvent.TargetAdditionalInfo.BattleFieldSide);

                    PlaySound(skill.MuteAnimationSound, skill.SoundId);
                }
            });
        }

        private void PlayAnimation(string animation, BattleFieldSide side)
        {
            // A null or empty animation id plays nothing. Otherwise the factory supplies the
            // animation to play.
            if (!string.IsNullOrEmpty(animation))
            {
                var effectAnimation = _effectManager.AnimationManager.AnimationFactory.GetEffectAnimation(animation);

                effectAnimation.PlayAnimation(animation, side);
            }
        }

        private void PlaySound(bool mute, string sound)
        {
            // A muted skill plays no sound. Otherwise SoundId goes to the shared SoundController.
            if (!mute)
            {
                SoundController.Instance.PlayOneShot(sound);
            }
        }


        /// <summary>
        /// Each completed turn fires EndOfTurn for the champion that just moved, then StartOfTurn
        /// for the champion about to move. For example, nextRound 4 gives rounds 3 and 4, which are
        /// both turn 2 in the turn transition check, so a skill with Amount 2 passes the count in
        /// both calls.
        /// </summary>
        private void OnTurnCompelte(bool completedByLeft, int nextRound)
        {
            
            var completed = _battleField.GetSideModel(completedByLeft ? BattleFieldSide.Left : BattleFieldSide.Right);
            var next = _battleField.GetSideModel(completedByLeft ? BattleFieldSide.Right : BattleFieldSide.Left);
            var completedChampion = completed.Champion;
            var nextChampion = next.Champion;

            var completedSettings = new TurnTransitionSettings(completedChampion, nextRound - 1);
            var nextSettings = new TurnTransitionSettings(nextChampion, nextRound);

            

            TriggerHandler(completedChampion, SkillTriggerType.EndOfTurn, completedSettings);
            TriggerHandler(nextChampion,      SkillTriggerType.StartOfTurn, nextSettings);
        }
    }
}
