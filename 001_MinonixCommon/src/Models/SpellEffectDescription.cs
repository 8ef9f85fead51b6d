/*
 * Describes which settings an effect or trigger takes: amount, duration, amount type choice, an
 * amount label and target types.
 */
using Minonix.Common.Types;

namespace Minonix.Common.Models
{
    public class SpellEffectDescription
    {
        /// <summary>
        /// UnitTargetType starts as Any; every other property keeps its type's default.
        /// </summary>
        public SpellEffectDescription()
        {
            UnitTargetType = UnitTargetType.Any;
        }
        public bool HasAmount { get; set; }
        public bool HasDuration { get; set; }
        public bool CanChoseAmountType { get; set; }
        public string AmountName { get; set; }
        public SpellEffectTargetType TargetType { get; set; }
        public UnitTargetType UnitTargetType { get; set; }
    }
}
