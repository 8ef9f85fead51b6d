/*
 * Skill record implementing ISkill: a list of SpellEffect entries paired with a SkillTrigger.
 */
using System.Collections.Generic;
using Minonix.Common.Interfaces;

namespace Minonix.Common.Models
{
    public class Skill : ISkill
    {
        public Skill() { }

        /// <summary>
        /// Copies id, name and description; SkillEffects and Trigger are assigned without copying.
        /// </summary>
        public Skill(ISkill skill)
        {
            Id = skill.Id;
            Name = skill.Name;
            Description = skill.Description;
            SkillEffects = skill.SkillEffects;
            Trigger = skill.Trigger;
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public List<SpellEffect> SkillEffects { get; set; }

        public SkillTrigger Trigger { get; set; }
    }
}
