/*
 * Accepts every trigger of its settings type without any filtering, and the empty
 * PlayDefaulAnimation override means a passing check plays no animation.
 */
using Minonix.Client.Battle.Effects.Animation;
using Battle.Skills.Settings.Domain;
using Motor.Model;

namespace Battle.Skills.Settings.Checker
{
    public class AutomaticallyChecker : SkillTriggerChecker<AutomaticallySettings>
    {
        public AutomaticallyChecker(IEffectAnimationManager effectAnimationManager)
            : base(effectAnimationManager)
        {
        }

        protected override bool Check(SkillTrigger skillTrigger, AutomaticallySettings settings)
        {
            return true;
        }

        protected override void PlayDefaulAnimation()
        {
        }
    }
}
