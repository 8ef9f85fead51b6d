/*
 * Decides whether a death fires a skill trigger, checked against the killing unit, and chooses the
 * animation itself. OnPlayAnimation is called just before returning true, and PlayDefaulAnimation
 * is overridden as empty, so the base class adds no second animation.
 */
using Minonix.Client.Battle.Effects;
using Minonix.Client.Battle.Effects.Animation;
using Battle.Skills.Settings.Domain;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Common.ModelsExt;
using Motor.Model;
using Motor.Shared.Enums;
using UnityEngine;

namespace Battle.Skills.Settings.Checker
{
    public class DiesChecker : SkillTriggerChecker<DiesSettings>
    {
        public DiesChecker(IEffectAnimationManager effectAnimationManager)
            : base(effectAnimationManager)
        {
        }

        protected override bool Check(SkillTrigger skillTrigger, DiesSettings settings)
        {
            var holder = settings.SkillHolder;
            var killer = settings.SkillInitiator;

            if (skillTrigger.Self)
            {
                if (ReferenceEquals(holder, killer))
                {
                    // A self trigger plays the default animation for the trigger type from
                    // EffectAnimationConstance.
                    OnPlayAnimation(EffectAnimationConstance.GetDefaulAnimation(skillTrigger.TriggerType));
                    return true;
                }

                return false;
            }

            // Enemy passes only when killer and holder are on different sides, and Friend only
            // when they share a side.
            if (skillTrigger.TargetSide != TargetSide.All)
            {
                if ((skillTrigger.TargetSide == TargetSide.Enemy) == (holder.Player.BattleFieldSide == killer.Player.BattleFieldSide))
                {
                    return false;
                }
            }

            ColorType? faction = skillTrigger.FactionType == FactionType.All
                                     ? null
                                     : skillTrigger.FactionType.GetColor();

            // A leader killer is always rejected here, whatever the faction filter says; a
            // non-leader killer must match the faction colour unless FactionType is All.
            if (killer.Model.IsLeader || (faction != null && faction.Value != killer.Model.GameUnit.Color))
            {
                return false;
            }

            // Non-self triggers play this fixed named animation instead of the per-type default.
            OnPlayAnimation("common");
            return true;
        }

        protected override void PlayDefaulAnimation()
        {
        }
    }
}
