/*
 * Leaderboard queries for PvP top, own league and friends, boss top and boss reward ranks. Each
 * delivers a list to a completion callback and has no failure path.
 */
namespace Minonix.Client.Scripts.Core.Services
{
	using System.Collections.Generic;
	using System;
	using Motor.Protocol.Statistics;

	public interface ILeaderboardProxy
	{
		void GetPvpTop(Action<List<LeaderboardItem>> onCompleteAction);

		void GetPvpMyLeague(Action<List<LeaderboardItem>> onCompleteAction);

		void GetPvpFriends(Action<List<LeaderboardItem>> onCompleteAction);

		void GetBossTop(Action<List<LeaderboardItem>> onCompleteAction);

		void GetBossRewards(Action<List<BossRewardRankItem>> onCompleteAction);
	}
}
