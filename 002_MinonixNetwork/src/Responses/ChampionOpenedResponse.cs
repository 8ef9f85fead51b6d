/*
 * Carries the opened UserChampion together with the units and spells added with it.
 */
using System.Collections.Generic;
using Minonix.Common.Models;

namespace Minonix.Network.Responses
{
	public class ChampionOpenedResponse : ResponseBase
	{
		
		/// <summary>
		/// Both lists start empty rather than null, so readers can enumerate them even when nothing
		/// was added; Champion stays null until it is set.
		/// </summary>
		public ChampionOpenedResponse()
		{
			Units = new List<UnitAddedResult>();
            Spells = new List<SpellAddedResult>();
		}

		public override int Event
		{
			get
			{
				return Events.ChampionOpened;
			}
		}
		
		public UserChampion Champion { get; set; }
		
		public List<UnitAddedResult> Units { get; set; }
        public List<SpellAddedResult> Spells { get; set; }
    }
}
