/*
 * Skill contract: text, a SkillEffects list built from the same SpellEffect model that spells use,
 * and a SkillTrigger.
 */
using Minonix.Common.Types;
using Minonix.Common.Models;
using System.Collections.Generic;


namespace Minonix.Common.Interfaces
{
    public interface ISkill
    {
        int Id { get; set; }

        string Name { get; set; }

        string Description { get; set; }

        List<SpellEffect> SkillEffects { get; set; }

        SkillTrigger Trigger { get; set; } 
    }
}
