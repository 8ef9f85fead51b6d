/*
 * Describes how a trigger's or effect's parameters are presented: flags for amount and duration,
 * an amount label and target kinds. SkillTriggerList fills these in.
 */
using Motor.Shared.Enums;

namespace Motor.Model
{
    public class SpellEffectDescription
    {
        public bool HasAmount { get; set; }
        public bool HasDuration { get; set; }
        public bool CanChoseAmountType { get; set; }
        public string AmountName { get; set; }
        public SpellEffectTargetType TargetType { get; set; }
        public UnitTargetType UnitTargetType { get; set; }
    }
}
