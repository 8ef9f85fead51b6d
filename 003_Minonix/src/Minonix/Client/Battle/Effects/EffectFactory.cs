/*
 * Builds the client's effect objects from model effects and turns each effect into runtime
 * instances through a creator chosen by effect type. CreateEffectEvent converts a list of model
 * effects into client Effect objects in the same order and bundles them with the target info.
 * CreateEffectInstance later takes one effect from that event by index and hands it to the creator
 * registered for its type, which reports back through the onCreated or onCancel callbacks. The
 * creator table is filled once in the constructor. A type works end to end only if it appears both
 * in the switch in CreateEffect and in that table.
 */
using Battle.Skills.EffectInstances;
using Battle.Targets.Domain;
using Minonix.Client.Battle;
using Minonix.Client.Battle.Effects;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Effects.EffectInstances;
using Minonix.Client.Battle.Effects.EffectInstances.Creators;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Targets;
using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Core;
using Minonix.Utils.Logger;
using Motor.Model;
using Motor.Shared.Enums;
using System;
using System.Collections.Generic;
using Minonix.Client.Common;
using Logger = Minonix.Utils.Logger;
using LogType = Minonix.Core.Logger.LogType;
using ModelEffects = Motor.Model.Effect;

namespace Minonix.Client.Battle.Effects
{
    public sealed class EffectFactory : IEffectFactory
    {
        /// <summary>
        /// Maps each effect type to one creator. Several types share the same creator object, as
        /// the paired entries in the constructor show.
        /// </summary>
        private readonly Dictionary<EffectType, EffectInstanceCreator> _creators;

        public EffectFactory(ITargetManager targetManager, IBattleField battleField, IEffectManager effectManager, IEffectAnimationManager animationManager)
        {
            // These creators are held in locals because each serves two effect types: attack bonus
            // and attack reduction, and mana gain and mana loss.
            var atkBonusCreator = new AtkBonusCreator(targetManager, battleField, animationManager);
            var manaBonusCreator = new ManaBonusCreator(targetManager, battleField, animationManager);
        	
            // The base skills are read from the app settings once, when the factory is built, and
            // handed to the skill creator.
            var baseSkills = App.Instance.Settings.BaseSkills;
            // The lambdas look up BattleGame.Instance each time they run, not when the factory is
            // built, so they use whichever battle game is current when a skill is added or
            // removed. The add callback passes only the unit; the remove callback passes the unit
            // and the removed skill.
            System.Action<AddSkillInstance> callbackAdd = instance => BattleGame.Instance.SkillResolver.ProcessAddedSkills(instance.Unit);
            System.Action<AddSkillInstance> callbackRemove = instance => BattleGame.Instance.SkillResolver.ProcessRemovedSkill(instance.Unit, instance.Skill);

            var skillCreator = new AddSkillCreator(targetManager, battleField, animationManager, baseSkills, callbackAdd, callbackRemove);
            var cardCreaterCreator = new CreateCardCreator(targetManager, battleField, animationManager);

            // The collection initializer calls Add for each entry, so listing the same type twice
            // throws while the factory is being constructed. The shared creators cover four pairs:
            // AtkBonus and ReduceAtk, GiveMana and ReduceMana, AddSkillPositive and
            // AddSkillNegative, and CreateSpellCard and CreateUnitCard.
            _creators = new Dictionary<EffectType, EffectInstanceCreator>
            {
                { EffectType.AtkBonus, atkBonusCreator },
                { EffectType.IncrementalAtkBonus, new AtkIncrementalBonusCreator(targetManager, battleField, animationManager) },
                { EffectType.ReduceAtk, atkBonusCreator },
                { EffectType.Protection, new ProtectionCreator(targetManager, battleField, animationManager) },
                { EffectType.RemoveStonesFromBound, new RemoveStonesCreator(targetManager, battleField, animationManager) },
                { EffectType.Dmg,  new DmgCreator(targetManager, battleField, animationManager) },
                { EffectType.ClanBossDamage, new ClanBossDamageCreator(targetManager, battleField, animationManager) },
                { EffectType.Hp, new HpCreator(targetManager, battleField, animationManager) },
                { EffectType.Command, new CommandCreator(targetManager, battleField, animationManager) },
                { EffectType.ClanBossCommand, new ClanBossCommandCreator(targetManager, battleField, animationManager) },
                { EffectType.GiveMana, manaBonusCreator },
                { EffectType.ReduceMana, manaBonusCreator },
                { EffectType.Freeze, new FreezeCreator(targetManager, battleField, animationManager) },
                { EffectType.Silence, new SilenceCreator(targetManager, battleField, animationManager, effectManager) },
                { EffectType.SkillSilence, new SkillSilenceCreator(targetManager, battleField, animationManager, effectManager) },
                { EffectType.Deflect, new DeflectCreator(targetManager, battleField, animationManager) },
                { EffectType.DrawCard, new DrawCardCreator(targetManager, battleField, animationManager) },
                { EffectType.ChangeManaCost, new ChangeManaCostCreator(targetManager, battleField, animationManager) },
                { EffectType.Move, new MoveCreator(targetManager, battleField, animationManager) },
                { EffectType.AddSkillPositive, skillCreator },
                { EffectType.AddSkillNegative, skillCreator },
                { EffectType.CreateSpellCard, cardCreaterCreator },
                { EffectType.CreateUnitCard, cardCreaterCreator },
                { EffectType.CreateSpellCardBoss, new CreateBossCardCreator(targetManager, battleField, animationManager) },
                { EffectType.PlayBossUnitAnimation, new PlayUnitAnimationCreator(targetManager, battleField, animationManager) },
            };
        }

        public void CreateEffectInstance(EffectEvent effectEvent, int effectIndex, SelectedTargets prevEffectSelectedTargets, Action<IEffectInstance[], SelectedTargets> onCreated, Action onCancel)
        {
            // effectIndex must be a valid index into the event's effect list; an index out of
            // range throws here.
            var effect = effectEvent.Effects[effectIndex];

            EffectInstanceCreator creator;
            // A type with no creator does not throw. The error is logged and onCreated receives
            // two nulls, so callers must handle a null instance array. onCancel is not called in
            // this case.
            if (!_creators.TryGetValue(effect.EffectType, out creator))
            {
                LogService.Error(this, LogType.Skill, "[SKILLS] Creator for effect {0} isn't found.", effect.EffectType);
                onCreated(null, null);
                return;
            }

            // This method returns nothing. The creator either delivers the instances and selected
            // targets through onCreated or calls onCancel, and it also receives the targets chosen
            // by the previous effect.
            creator.Create(effectEvent, effect, prevEffectSelectedTargets, onCreated, onCancel);
        }

        public EffectEvent CreateEffectEvent(List<ModelEffects.BaseEffect> spellEffects, TargetAdditionalInfo targetAdditionalInfo)
        {
            var effects = new List<Effect>();
            // Each model effect becomes one client effect at the same position, so the indices
            // later passed to CreateEffectInstance follow the spell's effect order. An empty list
            // gives an event with no effects.
            for (int i = 0; i < spellEffects.Count; i++)
            {
                effects.Add(CreateEffect(spellEffects[i]));
            }

            return new EffectEvent(effects, targetAdditionalInfo);
        }

        private Effect CreateEffect(ModelEffects.BaseEffect effect)
        {
            // Each case casts the model effect to the class that matches its Type, and the cast
            // throws InvalidCastException if the object's class and Type disagree. Some client
            // classes serve two types; for example, AttackBonusEffect handles both AtkBonus and
            // ReduceAtk.
            switch (effect.Type)
            {
                case EffectType.AtkBonus:
                    return new AttackBonusEffect((ModelEffects.AttackEffect)effect);
                case EffectType.ReduceAtk:
                    return new AttackBonusEffect((ModelEffects.ReduceAttackEffect)effect);
                case EffectType.IncrementalAtkBonus:
                    return new AttacIncrementalkBonusEffect((ModelEffects.IncrementalAttackEffect)effect);
                case EffectType.Dmg:
                    return new DamageEffect((ModelEffects.DamageEffect)effect);
                case EffectType.ClanBossDamage:
                    return new ClanBossDamageEffect((ModelEffects.ClanBossDamageEffect)effect);
                case EffectType.Hp:
                    return new HealthpointsEffect((ModelEffects.HealthpointsEffect)effect);
                case EffectType.Command:
                    return new CommandEffect((ModelEffects.CommandEffect)effect);
                case EffectType.ClanBossCommand:
                    return new ClanBossCommandEffect((ModelEffects.ClanBossCommandEffect)effect);
                case EffectType.Move:
                    return new MoveEffect((ModelEffects.MoveEffect)effect);
                case EffectType.Protection:
                    return new ProtectionEffect((ModelEffects.ProtectionEffect)effect);
                case EffectType.Deflect:
                    return new DeflectEffect((ModelEffects.DeflectEffect)effect);
                case EffectType.Freeze:
                    return new FreezeEffect((ModelEffects.FreezeEffect)effect);
                case EffectType.GiveMana:
                    return new ManaEffect((ModelEffects.GiveManaEffect)effect);
                case EffectType.ReduceMana:
                    return new ManaEffect((ModelEffects.ReduceManaEffect)effect);
                case EffectType.ChangeManaCost:
                    return new ChangeManaCostEffect((ModelEffects.ChangeManaCostEffect)effect);
                case EffectType.RemoveStonesFromBound:
                    return new RemoveStonesEffect((ModelEffects.RemoveStonesEffect)effect);
                case EffectType.DrawCard:
                    return new DrawCardEffect((ModelEffects.DrawCardEffect)effect);
                case EffectType.AddSkillPositive:
                    return new AddSkillEffect((ModelEffects.AddSkillPositiveEffect)effect);
                case EffectType.AddSkillNegative:
                    return new AddSkillEffect((ModelEffects.AddSkillNegativeEffect)effect);
                case EffectType.Silence:
                    return new SilenceEffect((ModelEffects.SilenceEffect)effect);
                case EffectType.SkillSilence:
                    return new SkillSilenceEffect((ModelEffects.SkillSilenceEffect)effect);
                case EffectType.CreateSpellCard:
                    return new CreateCardEffect((ModelEffects.CreateSpellCardEffect)effect);
                case EffectType.CreateUnitCard:
                    return new CreateCardEffect((ModelEffects.CreateUnitCardEffect)effect);
                case EffectType.CreateSpellCardBoss:
                    return new CreateBossCardEffect((ModelEffects.CreateSpellCardBossEffect)effect);
                case EffectType.PlayBossUnitAnimation:
                    return new PlayUnitAnimationEffect((ModelEffects.PlayBossAnimationEffect)effect);
                default:
                    // A type with no case here throws an exception, whereas CreateEffectInstance
                    // only logs a missing creator.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
