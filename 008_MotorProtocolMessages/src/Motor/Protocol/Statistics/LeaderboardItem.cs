/*
 * Plain leaderboard row with id, name, level, score and rank.
 */
using Motor.Protocol.Messages;
using Motor.Shared;

namespace Motor.Protocol.Statistics
{


	public class LeaderboardItem
	{


		public ObjectId Id { get; set; }


		public string Name { get; set; }


		public int Level { get; set; }


		public int Score { get; set; }


		public int Rank { get; set; }
	}
}
