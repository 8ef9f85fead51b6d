/*
 * Base for effects that hold a state on one unit until they are removed. The constructor copies
 * the effect's Duration into RemainingDuration, which EffectManager lowers once per completed
 * turn. A Duration of zero or less is never counted down by the manager.
 */
using Minonix.Common.Models;
using Minonix.Common.Types;

namespace Minonix.Client.Battle.Skills.EffectInstances
{
    public abstract class UnitStateEffectInstance : BaseEffectInstance, IContinuousEffectInstance, IUnitStateEffectInstance
    {
        public Unit Unit { get; protected set; }

        protected UnitStateEffectInstance(SkillEvent skillEvent, int effectIndex, Unit unit) : base(skillEvent, effectIndex)
        {
            Unit = unit;
            RemainingDuration = skillEvent.Skill.SkillEffects[effectIndex].Duration;
        }

        public abstract override SpellEffectType[] SupportedEffectTypes { get; }

        public abstract override void Apply();

        public abstract void Remove();

        public int RemainingDuration { get; set; }
    }
}
