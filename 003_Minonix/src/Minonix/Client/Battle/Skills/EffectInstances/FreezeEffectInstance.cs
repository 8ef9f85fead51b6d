/*
 * Marks one unit as frozen on Apply and as not frozen on Remove.
 */
namespace Minonix.Client.Battle.Skills.EffectInstances
{
    using Minonix.Common.Types;

    internal class FreezeEffectInstance : UnitStateEffectInstance
    {
        public FreezeEffectInstance(SkillEvent skillEvent, int effectIndex, Unit unit)
            : base(skillEvent, effectIndex, unit)
        {
        }

        public override SpellEffectType[] SupportedEffectTypes { get { return new[] { SpellEffectType.Freeze }; } }

        public override void Apply()
        {
            Unit.SetFrozen(true);
        }

        public override void Remove()
        {
            Unit.SetFrozen(false);
        }
    }
}
