using Minonix.Common.Types;

namespace Minonix.Common.Models
{
    /// <summary>
    /// Represents single spell affect that can be applied to target and some additional parameters
    /// </summary>
    public class SpellEffect
    {
        /// <summary>
        /// EffectType picks the SpellEffectsList entry that says which other fields apply.
        /// </summary>
        public SpellEffectType EffectType { get; set; }

        public int Amount { get; set; }

        public int TargetId { get; set; }

        /// <summary>
        /// Used only when the effect's description has HasDuration set.
        /// </summary>
        public int Duration { get; set; }

        /// <summary>
        /// Only meaningful when the description allows CanChoseAmountType.
        /// </summary>
        public AmountValueType AmountValueType { get; set; }

        public UnitTargetType TargetType { get; set; }

        public TargetSide TargetSide{ get; set; }

        public TargetAmountType TargetAmount { get; set; }

        public FactionType FactionType { get; set; }

        public bool IsSelf { get; set; }
    }
}
