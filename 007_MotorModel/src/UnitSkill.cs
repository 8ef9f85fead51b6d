/*
 * Pairs a skill id with its order in an evolve's skill list.
 */
namespace Motor.Model
{
    public class UnitSkill
    {
        public int SkillId { get; set; }
        public int Order { get; set; }
    }
}
