/*
 * Accepts every heal trigger of its settings type without filtering; the base class then plays the
 * default animation for the trigger type.
 */
using Minonix.Client.Battle.Effects.Animation;
using Battle.Skills.Settings.Domain;

namespace Battle.Skills.Settings.Checker
{
    public class HealedChecker : SkillTriggerChecker<HealedSettings>
    {
        public HealedChecker(IEffectAnimationManager effectAnimationManager)
            : base(effectAnimationManager)
        {
        }

        protected override bool Check(Motor.Model.SkillTrigger skillTrigger, HealedSettings settings)
        {
            return true;
        }
    }
}
