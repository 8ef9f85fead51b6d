/*
 * Client effect that adds a skill, built from either the positive or the negative model effect.
 * Both constructors lead to one private constructor, so the skill id and duration are stored the
 * same way.
 */
using Motor.Model.Effect;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class AddSkillEffect : TargetEffect
    {
        public readonly int SkillId;

        public AddSkillEffect(AddSkillPositiveEffect effect) : this(effect, effect.SkillId, effect.Duration)
        {
        }

        public AddSkillEffect(AddSkillNegativeEffect effect) : this(effect, effect.SkillId, effect.Duration)
        {
        }

        /// <summary>
        /// Takes the shared model base type, so both public constructors pass their effect and
        /// values through here.
        /// </summary>
        private AddSkillEffect(Motor.Model.Effect.TargetEffect effect, int skillId, int duration) : base(effect)
        {
            SkillId = skillId;
            Duration = duration;
        }
    }
}
