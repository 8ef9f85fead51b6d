/*
 * Client-side champion that combines static champion data with the player's UserChampion. The
 * Champion constructor copies the identifier, name, description, sound, permanent skills and level
 * ranges. The EnemyChampion constructor sets only the unit flag, base id and user record, leaving
 * the rest at defaults, and the parameterless one sets nothing. Skills, stats, fragments and the
 * full identifier are not set by any constructor and are assigned through public setters.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common.Models.Stats;
using Motor.Model;

namespace Minonix.Client.Common.Models
{
	public class GameChampion
	{
		public GameChampion(Champion champion, UserChampion userChampion)
		{
			UserChampion = userChampion;
			Identifier = champion.Identifier;
			BaseId = champion.Id;
			Name = champion.Name;
			Description = champion.Description;
			SoundId = champion.SoundId;
			PermanentSkills = champion.PermanentSkills;
			LevelRanges = champion.LevelRanges;
		}

		public GameChampion(EnemyChampion enemyChampion, UserChampion userChampion)
		{
		    IsFromUnit = enemyChampion.IsUnit;
			UserChampion = userChampion;
			BaseId = enemyChampion.BaseId;
		}

		public GameChampion()
		{

		}

		public int Identifier { get; protected set; }
		public int BaseId { get; protected set; }
		public String Description { get; protected set; }
		public String SoundId { get; protected set; }
        public List<int> PermanentSkills { get; protected set; }
		public List<ChampionLevelRange> LevelRanges { get; protected set; }

		public UserChampion UserChampion { get; protected set; }

		public bool IsFromUnit { get; set; }
		public String FullIdentifier { get; set; }
		public List<Skill> Skills { get; set; }
		public UserStatsInfo StatsInfo { get; set; }
		public int? Fragments { get; set; }
		public String Name { get; set; }
	}
}
