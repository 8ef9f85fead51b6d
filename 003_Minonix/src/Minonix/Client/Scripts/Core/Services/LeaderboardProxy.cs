/*
 * Fetches leaderboard lists from the statistics endpoint. Each public method builds a path, some
 * ending with the player's character id, and passes it to GetLeaderboardItems, which posts the
 * body and hands a copy of the result list to the callback.
 */
using Minonix.Core.Logger;
using Minonix.Client.Core;
using Motor.Protocol.Statistics;
using System;
using System.Collections.Generic;
using Minonix.Network;
using Minonix.Utils.Logger;
using Minonix.Client.Common.Models;
using JetBrains.Annotations;
using strange.extensions.signal.impl;
using Motor.Shared;

namespace Minonix.Client.Scripts.Core.Services
{
    public class LeaderboardProxy : ILeaderboardProxy
    {
        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }

        [UsedImplicitly]
        [Inject]
        public ISocialNetworkModel SocialNetworkModel { get; set; }

        public void GetPvpTop(Action<List<LeaderboardItem>> onCompleteAction)
        {
            GetLeaderboardItems("leaderboard/global/pvp/top", null, onCompleteAction);
        }

        public void GetPvpMyLeague(Action<List<LeaderboardItem>> onCompleteAction)
        {
            GetLeaderboardItems("leaderboard/global/pvp/league/" + App.UserData.CharacterId, null, onCompleteAction);
        }

        public void GetPvpFriends(Action<List<LeaderboardItem>> onCompleteAction)
        {
            // The only request that sends a body: the friends' ids, so the server can rank just
            // those players.
            GetLeaderboardItems("leaderboard/global/pvp/friends", SocialNetworkModel.SocialFriendsObjectIds, onCompleteAction);
        }

        public void GetBossTop(Action<List<LeaderboardItem>> onCompleteAction)
        {
            GetLeaderboardItems("leaderboard/boss/top/" + App.UserData.CharacterId, null, onCompleteAction);
        }

        public void GetBossRewards(Action<List<BossRewardRankItem>> onCompleteAction)
        {
            GetLeaderboardItems("leaderboard/boss/reward", null, onCompleteAction);
        }

        /// <summary>
        /// data is null for every caller except the friends board. A failure is only logged and
        /// onCompleteAction is not called. The ?? guard keeps a null error text from reaching the
        /// log formatter.
        /// </summary>
        private void GetLeaderboardItems<T>(string url, List<ObjectId> data, Action<List<T>> onCompleteAction)
        {
            // Logs the full URL of every request at warning level.
            LogService.Warning(this, LogType.Network, App.Endpoints.Statistics + url);
            RestClient.PostRequestAsync(App.Endpoints.Statistics + url,
                      data,
                      (List<T> responce) =>
                      {
                          if (responce.Count == 0)
                              LogService.Warning(this, LogType.Network, url + " count = 0");
                          // An empty list is still passed on after the warning, so callers must
                          // handle a count of 0.
                          onCompleteAction(new List<T>(responce));
                      },
                      (string failed) => LogService.Error(this, LogType.Network, url + " failed: {0}", failed ?? string.Empty));
        }
    }
}
