/*
 * Client-side unit that combines static unit data with the player's UserUnit. The constructor
 * sorts the unit's evolve list in place by Order and then applies the user record. UpdateUserUnit
 * can be called again later to refresh the id, evolve index, level and stats. CurrentEvolve,
 * CriticalHit and InfoSkillId all index that sorted list with the 1-based evolve index.
 */
using System;
using System.Collections.Generic;
using Minonix.ClientCommon.Models;
using Motor.Model;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;

namespace Minonix.Client.Common.Models
{
	public class GameUnit : IAttackModel
	{
		public readonly int BaseId;
		public readonly int Identifier;
		public readonly string AttackSoundId;
		public readonly string HitSoundId;
		public readonly List<Evolve> Evolves;

		public GameUnit(Unit unit, UserUnit userUnit)
		{
			BaseId = unit.Id;
			Identifier = unit.Identifier;
			Evolves = unit.Evolves;
			// The list is the Unit's own instance, so the sort also reorders it for every other
			// holder; CurrentEvolve depends on this order.
			Evolves.Sort((e1, e2) => e1.Order.CompareTo(e2.Order));
			AttackSoundId = unit.AttackSoundId;
			HitSoundId = unit.HitSoundId;
			Color = unit.Element;
			UpdateUserUnit(userUnit);
		}
		public Evolve CurrentEvolve	{
			get
			{
				// Evolve 1 maps to element 0, so an evolve index of 0 or one past the list's count
				// throws.
				return Evolves[EvolveIndex - 1];
			}
		}
		
		public int EvolveIndex { get; private set; }
		public int Level { get; set; }
		public ObjectId Id { get; set; }
		public EnemyUnit Enemy { get; set; }
		public String Name { get; set; }
		public bool IsInDeck { get; set; }
		public bool Available { get; set; }
		public List<Skill> Skills { get; set; }
		public String FullIdentifier { get; set; }
		public String RarityType { get; set; }
		public int? Fragments { get; set; }
		public ColorType Color { get; set; }
		public int Atk { get; set; }
		public int Hp { get; set; }
		public int Rvv { get; set; }

		public int CriticalHit
		{
			get { return CurrentEvolve.CriticalHit; }
		}

		public int InfoSkillId
		{
			// Requires the current evolve to have at least one skill.
			get { return CurrentEvolve.Skills[0].SkillId; }
		}

		public void UpdateUserUnit(UserUnit userUnit)
		{
            Id = userUnit.Id;
            EvolveIndex = userUnit.Evolve;
            Level = userUnit.Level;
			Atk = userUnit.Atk;
			Hp = userUnit.Hp;
			Rvv = userUnit.Rvv;
		}
	}
}
