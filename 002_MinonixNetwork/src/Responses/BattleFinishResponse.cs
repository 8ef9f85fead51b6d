using System.Collections.Generic;
using Minonix.Common;
using Minonix.Common.Models;

namespace Minonix.Network.Responses
{
	/// <summary>
	/// Sent when a battle ends; lists rewards taken and unlocks granted.
	/// </summary>
	public class BattleFinishResponse : ResponseBase
	{
		public override int Event
		{
			get
			{
				return Events.BattleFinish;
			}
		}
        
        /// <summary>
        /// Grabbed coins
        /// </summary>
        public int Coins { get; set; }

        /// <summary>
        /// Grabbed dust
        /// </summary>
        public int Dust { get; set; }

        /// <summary>
        /// Grabbed value of xp for champion
        /// </summary>
        public int ChampionXP { get; set; }

        /// <summary>
        /// New units on obelisk after battle
        /// </summary>
        public List<UnitAddedResult> NewUnits { get; set; }

        /// <summary>
        /// New spells on obelisk after battle
        /// </summary>
        public List<SpellAddedResult> NewSpells { get; set; }

        /// <summary>
        /// Artifacts gained in the battle, keyed by artifact id with an amount as value.
        /// </summary>
        public Dictionary<int, int> NewArtifacts { get; set; }

        /// <summary>
        /// list of new availale missions
        /// </summary>
        public List<int> MissionIds { get; set; }

        /// <summary>
        /// Энергия игрока
        /// </summary>
        public int Energy { get; set; }
		
	    /// <summary>
	    /// Server clock as a double, so the client can align energy timers.
	    /// </summary>
	    public double ServerUtcTime { get; set; }
	}
}
