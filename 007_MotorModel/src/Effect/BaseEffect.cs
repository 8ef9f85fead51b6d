using Motor.Shared.Enums;

namespace Motor.Model.Effect
{
    /// <summary>
    /// One effect of a spell or skill; the concrete class decides its Type and carries the amounts.
    /// </summary>
    public abstract class BaseEffect
    {
        public abstract EffectType Type { get; }
        public bool UsePreviousEffectTarget { get; set; }
        public bool UseDefaultAnimation { get; set; }
        public string SpecialAnimationId { get; set; }
        public bool MuteAnimationSound { get; set; }
    }
}
