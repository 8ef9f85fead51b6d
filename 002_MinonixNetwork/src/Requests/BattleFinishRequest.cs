using System.Collections.Generic;
using Minonix.Common.Types;
using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
	/// <summary>
	/// Запрос на завершение битвы
	/// </summary>
	[NetworkEvent(Events.BattleFinish)]
	public class BattleFinishRequest : IRequest
	{
		public int Event
		{
			get
			{
				return Events.BattleFinish;
			}
		}

		/// <summary>
		/// Id миссии
		/// </summary>
		public int MissionId { get; set; }

		/// <summary>
		/// Champion's id
		/// </summary>
		public string ChampionId { get; set; }

		/// <summary>
		/// ids of killed units
		/// </summary>
		public List<string> KilledUnitIds { get; set; }
		/// <summary>
		/// Battle outcome and stats for reward checks.
		/// </summary>
		public bool IsSucceded { get; set; }
        /// <summary>
        /// Must match the AttemptId from BattleStartResponse.
        /// </summary>
        public string AttemptId { get; set; }
        public bool HasDeadGuardians { get; set; }
        public int CombosNumber { get; set; }
        public int Rounds { get; set; }

        /// <summary>
        /// Spell ids cast and faction used; faction may be null.
        /// </summary>
        public List<int> UsedSpells { get; set; }
        public ColorType? UsedFaction { get; set; }
    }
}
