/*
 * Builds a fixed table describing the parameters of each listed skill trigger type: whether it
 * takes an amount, the label for that amount, and which target kind applies. Entries created with
 * a bare new SpellEffectDescription keep every default. For example, HpBelow has an amount
 * labelled "HP Below(%)", while SpellIsCast sets nothing. The static constructor fills the table
 * once, and callers then read it through Triggers.
 */
using System.Collections.Generic;
using Motor.Shared.Enums;

namespace Motor.Model
{
	public static class SkillTriggerList
	{
		/// <summary>
		/// The runtime runs this once before Triggers is first read, so readers never see a partly
		/// filled table.
		/// </summary>
		static SkillTriggerList()
		{
			// The collection initializer calls Add for each entry, so listing a trigger type twice
			// would throw while the type initializes. A trigger type that is not listed has no
			// entry, and reading it through the indexer throws KeyNotFoundException.
			Triggers = new Dictionary<SkillTriggerType, SpellEffectDescription>
			{
				{SkillTriggerType.None, new SpellEffectDescription()},
				{SkillTriggerType.AttackIsIncreased, new SpellEffectDescription()},
				{SkillTriggerType.AttackIsDecreased, new SpellEffectDescription()},
				{SkillTriggerType.LifeIsIncreased, new SpellEffectDescription()},
				{
					SkillTriggerType.LifeIsDecreased,
					new SpellEffectDescription
					{
						TargetType = SpellEffectTargetType.UnitOrChampion
					}
				},
				{SkillTriggerType.ObtainsAnyEnergy, new SpellEffectDescription()},
				{SkillTriggerType.MatchesAnyStonesOfColor, new SpellEffectDescription()},
				{SkillTriggerType.AttackEscalated, new SpellEffectDescription()},
				{
					SkillTriggerType.Matches5OrMoreStonesOfColor,
					new SpellEffectDescription
					{
						HasAmount = true,
						AmountName = "Stones Number",
						TargetType = SpellEffectTargetType.Self
					}
				},
				{
					SkillTriggerType.MatchFourStonesOrMore,
					new SpellEffectDescription
					{
						HasAmount = true,
						AmountName = "Stones Number",
						TargetType = SpellEffectTargetType.Self
					}
				},
				{
					SkillTriggerType.MatchesNumCombosOfSameColor,
					new SpellEffectDescription
					{
						HasAmount = true,
						AmountName = "Combos Number"
					}
				},
				{
					SkillTriggerType.HpBelow,
					new SpellEffectDescription
					{
						HasAmount = true,
						AmountName = "HP Below(%)"
					}
				},
				{
					SkillTriggerType.HpAbove,
					new SpellEffectDescription
					{
						HasAmount = true,
						AmountName = "HP Above(%)"
					}
				},
				{
					SkillTriggerType.ProbabilityByChance,
					new SpellEffectDescription
					{
						TargetType = SpellEffectTargetType.Unit,
						UnitTargetType = UnitTargetType.Player
					}
				},
				{SkillTriggerType.SpellIsCast, new SpellEffectDescription()},
				{
					SkillTriggerType.SkillIsCurrent,
					new SpellEffectDescription
					{
						HasAmount = true,
						AmountName = "Turn count"
					}
				},
				{
					SkillTriggerType.SkillIsUnderStatus,
					new SpellEffectDescription
					{
						HasAmount = true,
						AmountName = "Turn count"
					}
				},
				{SkillTriggerType.LifeRestores, new SpellEffectDescription()},
				{SkillTriggerType.UnitIsKilled, new SpellEffectDescription()},
                { SkillTriggerType.MoreThanMaxHP, new SpellEffectDescription()}
			};
		}

		/// <summary>
		/// Only this class can replace the table; every reader gets the same dictionary instance
		/// and the same description objects.
		/// </summary>
		public static Dictionary<SkillTriggerType, SpellEffectDescription> Triggers { get; private set; }
	}
}
