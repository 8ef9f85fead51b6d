using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// An effect aimed at units or champions chosen by these target settings.
    /// </summary>
    public abstract class TargetEffect : BaseEffect
    {
        public UnitTargetType TargetType { get; set; }
        public TargetSide TargetSide { get; set; }
        public TargetAmountType TargetAmount { get; set; }
        public FactionType FactionType { get; set; }
        public SpecificTargetType SpecificTargetType { get; set; }
        /// <summary>
        /// When true, the unit holding the effect is left out of the targets.
        /// </summary>
        public bool ExceptHolder { get; set; }
    }
}
