/*
 * Skill effect contract: supported effect types, skill event, effect index, and Apply.
 */
using Minonix.Common.Types;

namespace Minonix.Client.Battle.Skills.EffectInstances
{
	internal interface IEffectInstance
	{
		SpellEffectType[] SupportedEffectTypes { get; }

		SkillEvent SkillEvent { get; }

		int EffectIndex { get; }

		void Apply();
	}
}
