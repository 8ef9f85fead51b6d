/*
 * Unit effect parameters carrying a model skill plus two callbacks that receive an
 * AddSkillInstance: one for when the skill is added and one for when it is removed. All three are
 * readonly once constructed.
 */
using System;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Unit;
using Motor.Model;

namespace Minonix.Client.Battle.Effects.EffectInstances.Domain
{
	public class SkillParameters : UnitInstanceParameters
	{
		public readonly Motor.Model.Skill Skill;
		public readonly Action<AddSkillInstance> SkillAddedCallback;
		public readonly Action<AddSkillInstance> SkillRemovedCallback;

		public SkillParameters(EffectEvent effectEvent, Effect effect, IUnitController unit,
			Motor.Model.Skill skill, Action<AddSkillInstance> skillAddedCallback,
			Action<AddSkillInstance> skillRemovedCallback)
			: base(effectEvent, effect, unit)
		{
			Skill = skill;
			SkillAddedCallback = skillAddedCallback;
			SkillRemovedCallback = skillRemovedCallback;
		}
	}
}
