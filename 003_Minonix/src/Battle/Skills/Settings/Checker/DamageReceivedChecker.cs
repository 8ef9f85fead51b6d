/*
 * Decides whether receiving damage fires a skill trigger. Every filter looks at the unit that
 * dealt the damage (SkillInitiator), not at the holder. Self triggers need the holder and the
 * attacker to be the same object; otherwise the attacker's leader status, side and faction are
 * checked in turn.
 */
using Minonix.Client.Battle.Effects.Animation;
using Battle.Skills.Settings.Domain;
using Minonix.Client.Common.ModelsExt;
using Motor.Model;
using Motor.Shared.Enums;

namespace Battle.Skills.Settings.Checker
{
    public class DamageReceivedChecker : SkillTriggerChecker<DamageReceivedSettings>
    {
        public DamageReceivedChecker(IEffectAnimationManager effectAnimationManager)
            : base(effectAnimationManager)
        {
        }

        protected override bool Check(SkillTrigger skillTrigger, DamageReceivedSettings settings)
        {
            var holder = settings.SkillHolder;
            var attacker = settings.SkillInitiator;

            if (skillTrigger.Self)
            {
                return ReferenceEquals(holder, attacker);
            }

            if (skillTrigger.TargetType != UnitTargetType.All)
            {
                // Champion demands a leader attacker and Guardian a non-leader attacker.
                var isLeader = skillTrigger.TargetType == UnitTargetType.Champion;
                if (attacker.Model.IsLeader != isLeader)
                {
                    return false;
                }
            }

            if (skillTrigger.TargetSide != TargetSide.All)
            {
                // Example: TargetSide Enemy with both units on the same side gives true == true,
                // so the trigger is rejected; Friend rejects units on opposite sides.
                if ((skillTrigger.TargetSide == TargetSide.Enemy) == (holder.Player.BattleFieldSide == attacker.Player.BattleFieldSide))
                {
                    return false;
                }
            }

            if (!attacker.Model.IsLeader && skillTrigger.FactionType != FactionType.All)
            {
                var faction = skillTrigger.FactionType.GetColor(); //Skill Faction Color

                var attackerColor = attacker.Model.GameUnit.Color;
                if (faction != null && faction.Value != attackerColor)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
