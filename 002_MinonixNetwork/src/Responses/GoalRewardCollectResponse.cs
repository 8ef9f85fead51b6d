/*
 * Carries units, spells, an integer-to-integer artifact dictionary, and gem and coin counts under
 * the GoalRewardCollect code.
 */
using System.Collections.Generic;
using Minonix.Common.Models;

namespace Minonix.Network.Responses
{
	public class GoalRewardCollectResponse : ResponseBase
	{
		public override int Event
		{
			get { return Events.GoalRewardCollect; }
		}

		public List<UnitAddedResult> Units { get; set; }
		public List<SpellAddedResult> Spells { get; set; }
		
		public Dictionary<int, int> Artifacts { get; set; }

		public int Gems { get; set; }
		public int Coins { get; set; }
	}
}
