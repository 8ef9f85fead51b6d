using System.Collections.Generic;
using Motor.Model.Effect;

namespace Motor.Model
{
    /// <summary>
    /// A unit or champion skill: effects applied when its trigger fires.
    /// </summary>
    public class Skill
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<BaseEffect> SkillEffects { get; set; }
        public SkillTrigger Trigger { get; set; }
        public string CommonAnimationId { get; set; }
        public string IconId { get; set; }
        public string SoundId { get; set; }
        public bool MuteAnimationSound { get; set; }
    }
}
