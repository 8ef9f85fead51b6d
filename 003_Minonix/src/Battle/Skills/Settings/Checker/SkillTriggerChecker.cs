/*
 * Base for the skill trigger checkers. The public Check casts the settings to the subclass's type
 * and records the trigger type, the holder and the holder's side in fields. It then runs the
 * subclass's Check and calls PlayDefaulAnimation on success. Subclasses that pick their own
 * animation call OnPlayAnimation from inside Check, which works because the fields are set before
 * that call.
 */
namespace Battle.Skills.Settings.Checker
{
    using static Minonix.Client.Battle.BattleField;
    using Minonix.Client.Battle.Effects.Animation;
    using Battle.Skills.Settings.Domain;
    using Minonix.Client.Battle.Type;
    using Minonix.Client.Battle.Unit;

    using Motor.Model;
    using Motor.Shared.Enums;

    public abstract class SkillTriggerChecker<T> : ISkillTriggerChecker where T : class, ISkillTriggerSettings
    {
        protected IEffectAnimationManager AnimationManager;
        /// <summary>
        /// These fields are overwritten on every call, so they describe only the most recent check.
        /// </summary>
        protected SkillTriggerType _triggerType;
        protected IUnitController _skillHolder;
        protected BattleFieldSide _side;

        public SkillTriggerChecker(IEffectAnimationManager effectAnimationManager)
        {
            AnimationManager = effectAnimationManager;
        }

        public bool Check(SkillTrigger skillTrigger, ISkillTriggerSettings skillTriggerSettings)
        {
            var settings = skillTriggerSettings as T;

            // Settings of another type make the check fail without running the subclass or playing
            // any animation.
            if (settings == null)
            {
                return false;
            }

            _triggerType = skillTrigger.TriggerType;
            _skillHolder = settings.SkillHolder;
            _side = settings.SkillHolder.Model.BattleFieldSide;

            var result = Check(skillTrigger, settings);

            if (result)
            {
                PlayDefaulAnimation();
            }
            return result;
        }

        protected abstract bool Check(SkillTrigger skillTrigger, T settings);

        protected virtual void PlayDefaulAnimation()
        {
            AnimationManager.PlayAnimation(_triggerType, _skillHolder, _side);
        }

        protected void OnPlayAnimation(string animation)
        {
            AnimationManager.PlayAnimation(animation, _skillHolder, _side, true, null);
        }

    }
}
