/*
 * Builds the rows for the PvP and world-boss leaderboards and stores them in the leaderboard
 * model. Execute sends one proxy request, chosen by the injected GameEvent. The proxy calls back
 * with a list of items, and the matching handler turns them into value objects with a position, a
 * league or reward identifier and an IsUser flag. It then passes them to one LeaderboardModel
 * update method. The my-league handler also inserts league separator rows and numbers each section
 * from 1. Any GameEvent not listed in the switch sends no request and updates nothing.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Common.Models.GameEvents.WorldBoss;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Views.Screens.Pvp.Leaderboard;
using Minonix.Client.Gui.Views.WorldBoss.Leaderboard;
using Minonix.Client.Network;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.SocialNetwork.Interfaces;
using Motor.Protocol.Messages;
using Motor.Protocol.Statistics;
using LeaderboardItem = Motor.Protocol.Statistics.LeaderboardItem;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Minonix.Client.Common.Controllers
{
    public class GetLeaderboardCommand : Command
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }

        [Inject]
        public ISocialServiceApi Social { get; set; }

        [Inject]
        public ILeaderboardProxy LeaderboardProxy { get; set; }

        [Inject]
        public ISocialNetworkProxy SocialNetworkProxy { get; set; }

        [Inject]
        public ILeaderboardModel LeaderboardModel { get; set; }

        [Inject]
        public ISocialNetworkService SocialNetworkService { get; set; }

        [Inject]
        public IApp App { get; set; }

        [Inject]
        public IFriendManager FriendManager { get; set; }

        /// <summary>
        /// Chooses the request that Execute sends. It also chooses which callback, and so which
        /// LeaderboardModel update method, handles the reply.
        /// </summary>
        [Inject]
        public GameEvent LeaderboardContentType { get; set; }

        public override void Execute()
        {
            switch (LeaderboardContentType)
            {
                case GameEvent.GetPvpLeaderboardFriends:
                    LeaderboardProxy.GetPvpFriends(OnGetLeaderboardFriends);
                    break;
                case GameEvent.GetPvpLeaderboardTop:
                    LeaderboardProxy.GetPvpTop(OnGetLeaderboardTopHandler);
                    break;
                case GameEvent.GetPvpLeaderboardMyLeague:
                    LeaderboardProxy.GetPvpMyLeague(OnGetLeaderboardMyLeagueHandler);
                    break;
                case GameEvent.GetBossRewards:
                    LeaderboardProxy.GetBossRewards(OnGetLeaderboardBossRewards);
                    break;
                case GameEvent.GetBossTopPlayers:
                    LeaderboardProxy.GetBossTop(OnGetLeaderboardBossTop);
                    break;
            }
        }

        private void OnGetLeaderboardFriends(List<LeaderboardItem> leaderboardItems)
        {
            // The player's own entry is built from local App data and appended before sorting, so
            // the player is ranked among the friends. The name comes from FriendManager.User when
            // it is set. Otherwise it is the user info name, or App.DefaultName when that is null.
            leaderboardItems.Add(new LeaderboardItem
            {
                Id = App.UserData.CharacterId,
                Level = App.UserInfo.Progress.LevelInfo.Level,
                Name = FriendManager.User == null ?
                    App.UserInfo.Name == null ? App.DefaultName : App.UserInfo.Name.Value :
                    FriendManager.User.Name,
                Score = App.PvpInfo.Score
            });

            // Sorts by score, highest first. List.Sort is not stable, so rows with equal scores
            // may come out in any order.
            leaderboardItems.Sort((w1, w2) => w2.Score.CompareTo(w1.Score));

            var model = new List<PvpLeaderboardVo>();
            for (var index = 0; index < leaderboardItems.Count; index++)
            {
                var boardItem = new PvpLeaderboardVo(leaderboardItems[index]);
                // Position is the 1-based rank after sorting, so index 0 becomes position 1.
                boardItem.Position = index + 1;
                // The league identifier is looked up from each row's score.
                boardItem.Identifier = App.PvpInfo.LeagueByScore(boardItem.Score).Identifier;

                if (App.UserData.CharacterId != boardItem.Id)
                {
                    // Friends' names come from the social network service by character id,
                    // replacing the name the item carried.
                    boardItem.Name = SocialNetworkService.GetNameById(boardItem.Id);
                }
                else
                {
                    boardItem.IsUser = true;
                }

                model.Add(boardItem);
            }

            LeaderboardModel.UpdateFriends(model.ToArray());
        }

        private void OnGetLeaderboardTopHandler(List<LeaderboardItem> leaderboardItems)
        {
            leaderboardItems.Sort((w1, w2) => w2.Score.CompareTo(w1.Score));

            var model = new List<PvpLeaderboardVo>();
            for (var index = 0; index < leaderboardItems.Count; index++)
            {
                var boardItem = new PvpLeaderboardVo(leaderboardItems[index]);
                boardItem.Position = index + 1;
                boardItem.Identifier = App.PvpInfo.LeagueByScore(boardItem.Score).Identifier;
                // Top rows keep the names sent by the server, including the player's own row.
                boardItem.Name = leaderboardItems[index].Name;

                if (App.UserData.CharacterId == boardItem.Id)
                {
                    boardItem.IsUser = true;
                }

                model.Add(boardItem);
            }

            LeaderboardModel.UpdateTop(model.ToArray());
        }

        private void OnGetLeaderboardMyLeagueHandler(List<LeaderboardItem> leaderboardItems)
        {
            // Positions are not set in this loop. CalculatePositions assigns them after the
            // separator rows are inserted.
            leaderboardItems.Sort((w1, w2) => w2.Score.CompareTo(w1.Score));
            var myLeagueList = new List<PvpLeaderboardVo>();
            for (var index = 0; index < leaderboardItems.Count; index++)
            {
                var item = new PvpLeaderboardVo(leaderboardItems[index]);
                item.Identifier = App.PvpInfo.LeagueByScore(item.Score).Identifier;
                item.Name = leaderboardItems[index].Name;

                if (App.UserData.CharacterId == item.Id)
                {
                    item.IsUser = true;
                    // The player's row shows the local user name, or App.DefaultName when that
                    // name is null or empty.
                    item.Name = string.IsNullOrEmpty(App.UserInfo.Name.Value) ? App.DefaultName : App.UserInfo.Name.Value;
                }

                myLeagueList.Add(item);
            }

            // Order matters here. Both separators must be in the list before CalculatePositions
            // runs, because numbering restarts after every separator row.
            AddPrevSpliter(ref myLeagueList);
            AddNextSpliter(ref myLeagueList);
            CalculatePositions(ref myLeagueList);

            LeaderboardModel.UpdateMyLeague(myLeagueList.ToArray());
        }

        /// <summary>
        /// Inserts a Previous separator before the first row whose score is below the player's
        /// league MinScore. The list is sorted descending, so that row is the first one below the
        /// league. Example: MinScore 1000 and scores [1500, 1200, 900, 800] put the separator at
        /// index 2, carrying the identifier of the 900 row. No separator is added when MinScore is
        /// 0 or when no row is below it.
        /// </summary>
        private void AddPrevSpliter(ref List<PvpLeaderboardVo> myLeagueList)
        {
            var userLeague = App.PvpInfo.UserLeague;
            if (userLeague.MinScore == 0)
            {
                return;
            }

            for (var i = 0; i < myLeagueList.Count; i++)
            {
                if (myLeagueList[i].Score >= userLeague.MinScore)
                {
                    continue;
                }

                var item = new PvpLeaderboardVo();
                item.Identifier = myLeagueList[i].Identifier;
                item.LeagueSpliterType = LeagueSpliterType.Previous;
                myLeagueList.Insert(i, item);
                // Stops after one insert. Without this, the loop would keep going through the
                // shifted rows.
                break;
            }
        }

        /// <summary>
        /// Inserts a Next separator after the last row whose score is above the player's league
        /// MaxScore. It does nothing when there is no next league or no row above MaxScore.
        /// Example: MaxScore 2000 and scores [2500, 2100, 1800]. At index 0 the following row,
        /// 2100, is still above, so the loop continues. At index 1 the following row, 1800, is not,
        /// so the separator goes at index 2 and takes the identifier of the 2100 row.
        /// </summary>
        private void AddNextSpliter(ref List<PvpLeaderboardVo> myLeagueList)
        {
            var nextLeague = App.PvpInfo.NextUserLeague();
            if (nextLeague == null)
            {
                return;
            }

            var userLeague = App.PvpInfo.UserLeague;

            for (var i = 0; i < myLeagueList.Count; i++)
            {
                if (myLeagueList[i].Score <= userLeague.MaxScore)
                {
                    continue;
                }

                if (i + 1 < myLeagueList.Count && myLeagueList[i + 1].Score > userLeague.MaxScore)
                {
                    continue;
                }

                var item = new PvpLeaderboardVo();
                item.Identifier = myLeagueList[i].Identifier;
                item.LeagueSpliterType = LeagueSpliterType.Next;
                myLeagueList.Insert(i + 1, item);
                break;
            }
        }

        /// <summary>
        /// Numbers only the real rows, starting from 1 and restarting after each separator.
        /// Separator rows keep their default Position. Example: [2500, 2100, Next, 1800, 1200,
        /// Previous, 900] get 1, 2, -, 1, 2, -, 1.
        /// </summary>
        private void CalculatePositions(ref List<PvpLeaderboardVo> myLeagueList)
        {
            var position = 1;
            for (var i = 0; i < myLeagueList.Count; i++)
            {
                if (myLeagueList[i].LeagueSpliterType == LeagueSpliterType.None)
                {
                    myLeagueList[i].Position = position;
                    position++;
                }
                else
                {
                    position = 1;
                }
            }
            
        }

        /// <summary>
        /// Reward tiers are sorted by MinTotalDamage, highest first. The player's tier is the first
        /// one whose MinTotalDamage is at or below the player's total damage. Example: tiers 10000,
        /// 5000 and 1000 with damage 6000 mark only the 5000 tier. userFound starts as true when
        /// the damage is 0 or less, so then no tier is marked.
        /// </summary>
        private void OnGetLeaderboardBossRewards(List<BossRewardRankItem> leaderboardItems)
        {
            leaderboardItems.Sort((w1, w2) => w2.MinTotalDamage.CompareTo(w1.MinTotalDamage));

            var model = new List<BossRewardVo>();

            var userFound = App.WorldBossInfo.BossInfo.TotalDamage <= 0;
            for (var index = 0; index < leaderboardItems.Count; index++)
            {
                var bossLeaderboardVo = new BossRewardVo();
                bossLeaderboardVo.Position = index + 1;

                if (!userFound &&
                    leaderboardItems[index].MinTotalDamage <= App.WorldBossInfo.BossInfo.TotalDamage)
                {
                    bossLeaderboardVo.IsUser = true;
                    userFound = true;
                }

                bossLeaderboardVo.LeagueId = leaderboardItems[index].LeagueId;
                bossLeaderboardVo.MinTotalDamage = leaderboardItems[index].MinTotalDamage;

                // The reward is matched to the tier by LeagueId. Only the first entry of its
                // Reward list is shown, and the as cast yields null when that entry is not a
                // GemsGameItem.
                var reward = App.WorldBossInfo.BossSettings.DefeatRewards.Find(r => r.Id == bossLeaderboardVo.LeagueId);

                bossLeaderboardVo.Identifier = reward.Identifier;
                bossLeaderboardVo.Reward = reward.Reward[0] as GemsGameItem;

                model.Add(bossLeaderboardVo);
            }

            LeaderboardModel.UpdateBossRewards(model.ToArray());
        }

        private void OnGetLeaderboardBossTop(List<LeaderboardItem> leaderboardItems)
        {
            var model = new List<BossLeaderboardVo>();
            for (var index = 0; index < leaderboardItems.Count; index++)
            {
                var bossLeaderboardVo = new BossLeaderboardVo();
                // The identifier is computed from the raw score, before -1 is shown as 0 on the
                // next line.
                bossLeaderboardVo.Identifier = App.WorldBossInfo.BossSettings.GetIdentifierByScore(leaderboardItems[index].Score);
                bossLeaderboardVo.Score = leaderboardItems[index].Score == -1 ? 0 : leaderboardItems[index].Score;
                bossLeaderboardVo.Level = leaderboardItems[index].Level;
                bossLeaderboardVo.Name = leaderboardItems[index].Name;
                // A Rank of -1 is replaced by the list count, so such rows go to the end. Example:
                // with 5 items, an unranked row gets position 5.
                bossLeaderboardVo.Position = leaderboardItems[index].Rank == -1 ? leaderboardItems.Count : leaderboardItems[index].Rank;

                if (leaderboardItems[index].Id == App.UserData.CharacterId)
                {
                    bossLeaderboardVo.IsUser = true;
                    bossLeaderboardVo.Name = string.IsNullOrEmpty(App.UserInfo.Name.Value) ? App.DefaultName : App.UserInfo.Name.Value;
                }

                model.Add(bossLeaderboardVo);
            }
            
            // Rows are ordered by position, ascending, not by score.
            model.Sort((w1, w2) => w1.Position.CompareTo(w2.Position));

            LeaderboardModel.UpdateBossTop(model.ToArray());
        }

    }
}
