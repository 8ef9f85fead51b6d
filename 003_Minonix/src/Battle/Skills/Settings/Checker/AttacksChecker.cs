/*
 * Decides whether an attack fires a skill trigger. Self triggers are judged only by who attacked.
 * All other triggers are filtered by the attack target's side, leader status and faction colour,
 * and the first filter that fails returns false. When the result is true, the base class plays the
 * default animation.
 */
using Minonix.Client.Battle.Effects.Animation;
using Battle.Skills.Settings.Domain;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Common.ModelsExt;
using Motor.Model;
using Motor.Shared.Enums;

namespace Battle.Skills.Settings.Checker
{
    public class AttacksChecker : SkillTriggerChecker<AttacksSettings>
    {
        public AttacksChecker(IEffectAnimationManager effectAnimationManager)
            : base(effectAnimationManager)
        {
        }

        protected override bool Check(SkillTrigger skillTrigger, AttacksSettings settings)
        {
            var holder = settings.SkillHolder;
            var attacker = settings.SkillInitiator;
            var target = settings.TargetController;

            // Self triggers only ask whether the skill holder is itself the attacker, and the
            // target filters are skipped.
            if (skillTrigger.Self)
            {
                if (ReferenceEquals(holder, attacker))
                {
                    return true;
                }

                return false;
            }

            var isTheSameSideTarget = holder.Player.BattleFieldSide == target.Player.BattleFieldSide;

            if (skillTrigger.TargetSide != TargetSide.All)
            {
                if (skillTrigger.TargetSide == TargetSide.Enemy && isTheSameSideTarget ||
                    skillTrigger.TargetSide == TargetSide.Friend && !isTheSameSideTarget)
                {
                    return false;
                }
            }

            var isLeader = target.Model.IsLeader;

            if (skillTrigger.TargetType != UnitTargetType.All)
            {
                if (isLeader && skillTrigger.TargetType == UnitTargetType.Guardian ||
                    skillTrigger.TargetType == UnitTargetType.Champion && !isLeader)
                {
                    return false;
                }
            }

            // A leader target that passed the Champion filter returns here, so the faction filter
            // never applies to it; with TargetType All a leader target still goes through the
            // faction check.
            if (isLeader && skillTrigger.TargetType == UnitTargetType.Champion)
            {
                return true;
            }

            ColorType? faction = skillTrigger.FactionType == FactionType.All
                                     ? null
                                     : skillTrigger.FactionType.GetColor();
            if (faction != null && faction.Value != target.Model.GameUnit.Color)
            {
                return false;
            }

            return true;
        }
    }
}
