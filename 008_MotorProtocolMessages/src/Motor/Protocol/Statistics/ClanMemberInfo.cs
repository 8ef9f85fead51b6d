/*
 * Plain record of one clan member with identity, level, rights, PvP score and login state, plus
 * damage per boss.
 */
using System;
using System.Collections.Generic;
using Motor.Shared;
using Motor.Shared.Enums;

namespace Motor.Protocol.Statistics
{


	public class ClanMemberInfo
	{


		public ObjectId CharacterId { get; set; }


		public string Name { get; set; }


		public int Level { get; set; }


		public ClanRights Rights { get; set; }


		public int PvpScore { get; set; }


		public DateTime LastLoginDate { get; set; }


		public bool Online { get; set; }


		/// <summary>
		/// Integer-keyed damage totals that stay null until assigned.
		/// </summary>
		public Dictionary<int, int> BossGivenDamage { get; set; }
	}
}
