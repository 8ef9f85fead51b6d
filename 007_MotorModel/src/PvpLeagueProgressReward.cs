/*
 * Ties reward items to one progress value within a league.
 */
using System.Collections.Generic;
using Motor.Protocol.Messages;

namespace Motor.Model
{
	public class PvpLeagueProgressReward
	{
		public int Progress { get; set; }
		public List<GameItem> Reward { get; set; }
	}
}
