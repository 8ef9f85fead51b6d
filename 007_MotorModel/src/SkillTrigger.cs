using Motor.Shared.Enums;

namespace Motor.Model
{
    /// <summary>
    /// Condition that fires a skill; Amount is read only where the trigger description has one.
    /// </summary>
    public class SkillTrigger
    {
        public SkillTriggerType TriggerType { get; set; }
        public int Amount { get; set; }
        public UnitTargetType TargetType { get; set; }
        public TargetSide TargetSide { get; set; }
        public FactionType FactionType { get; set; }
        public StoneColorType StoneColor { get; set; }
        /// <summary>
        /// If true, skill with this trigger belong to the same unit
        /// </summary>
        public bool Self { get; set; }
    }
}
