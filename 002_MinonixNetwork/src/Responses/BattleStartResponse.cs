/*
 * Carries battle waves, an attempt id and an area id, along with coin, unit, artifact and spell
 * counts.
 */
using System.Collections.Generic;
using Minonix.Common.Models;

namespace Minonix.Network.Responses
{
	public class BattleStartResponse : ResponseBase
	{
		public override int Event
		{
			get
			{
				return Events.BattleStart;
			}
		}

        public List<BattleWave> Waves { get; set; }
        
        /// <summary>
        /// BattleFinishRequest carries an AttemptId string of the same name.
        /// </summary>
        public string AttemptId { get; set; }
        public string AreaId { get; set; }

		public int Coins { get; set; }
        public int UnitsCount { get; set; }
        public int ArtifactsCount { get; set; }
        public int SpellsCount { get; set; }
    }
}
