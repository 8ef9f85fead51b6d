/*
 * Carries the upgraded champion, its extra stats and the added units and spells, plus optional
 * currency and deck-limit values.
 */
using Minonix.Common.Models;

namespace Minonix.Network.Responses
{
	using System.Collections.Generic;

	public class ChampionUpgradeResponse : ResponseBase
	{
		public override int Event
		{
			get
			{
				return Events.ChampionUpgrade;
			}
		}
		
		public UserChampion Champion { get; set; }
		public ChampionStats AdditionalStats { get; set; }
		
		/// <summary>
		/// These are int? rather than int, so an unset value stays null and is distinct from zero.
		/// </summary>
		public int? Coins { get; set; }
		public int? Gems { get; set; }
		
		public int? EnergySlots { get; set; }
		public int? DeckCost { get; set; }
		public int? UnitsDeckSize { get; set; }
		public int? SpellsDeckSize { get; set; }
		
		public List<UnitAddedResult> Units { get; set; }
        public List<SpellAddedResult> Spells { get; set; }
	}
}
