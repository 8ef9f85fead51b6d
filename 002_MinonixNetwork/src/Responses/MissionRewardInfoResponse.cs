/*
 * Carries maximum coin and dust amounts, loot unit and artifact lists, a spell drop chance and a
 * spell id.
 */
using System.Collections.Generic;
using Minonix.Common.Models;

namespace Minonix.Network.Responses
{
	public class MissionRewardInfoResponse : ResponseBase
	{
		public int MaxCoins { get; set; }
		public int MaxDust { get; set; }
		public List<MissionLootUnit> Units { get; set; }
		public List<MissionLootArtifact> Artifacts { get; set; }
		/// <summary>
		/// Both values are plain ints with no range check in this type.
		/// </summary>
		public int SpellDropChance { get; set; }
		public int SpellId { get; set; }

		public override int Event
		{
			get
			{
				return Events.MissionRewardInfo;
			}
		}
	}
}
