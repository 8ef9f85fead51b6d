/*
 * Holds the client's clan state: points, sent join requests, member lists, clan info, and active
 * and killed bosses. From this and the boss settings it builds a display list of every clan boss.
 * ClanBosses rebuilds that list on each read: every configured boss starts Locked at its first
 * evolve with full HP, is sorted by Order, and three passes then mark bosses Ready, InProgress or
 * Defeated. Settings and App come from [Inject] properties and must be set before ClanBosses or
 * GetMemberName are used.
 */
using Common.Models.Clans;
using Motor.Protocol.Messages;
using Motor.Protocol.Statistics;
using ClanInfo = Motor.Protocol.Statistics.ClanInfo;
using Motor.Shared;
using Motor.Shared.Enums;
using Motor.Model;
using System.Collections.Generic;
using Minonix.Client.Core;
using System;

namespace Minonix.Client.Common.Models
{
    public class ClanModel : IClanModel
    {
        [Inject]
        public ISettings Settings { get; set; }

        [Inject]
        public IApp App { get; set; }

        /// <summary>
        /// Starts every collection empty so the lookups and boss passes can iterate without null
        /// checks. MyClanInfo stays null until assigned.
        /// </summary>
        public ClanModel()
        {
            ActiveClanBossInfo = new ActiveClanBossInfo();
            ClanPoints = new Changeble<double>();
            ClanRequestSent = new List<ClanRequestSent>();
            MyClanMembers = new List<ClanMemberModel>();
            ClanMembers = new List<ClanMemberModel>();
            BossUsedChampions = new List<int>();
            ActiveBosses = new List<ActiveClanBossInfo>();
            KilledBosses = new List<KilledClanBossInfo>();
        }

        public Changeble<double> ClanPoints { get; set; }
        public List<ClanRequestSent> ClanRequestSent { get; set; }
        public List<ClanMemberModel> MyClanMembers { get; set; }
        public List<ClanMemberModel> ClanMembers { get; set; }
        public ClanInfo MyClanInfo { get; set; }
        public List<ActiveClanBossInfo> ActiveBosses { get; set; }
        public List<int> BossUsedChampions { get; set; }
        public List<KilledClanBossInfo> KilledBosses { get; set; }
        public bool InClanChatNow { get; set; }
        public int MaxKnownBossOrder { get; set; }
        public ActiveClanBossInfo ActiveClanBossInfo { get; set; }

        public List<ClanBossModel> ClanBosses
        {
            get
            {
                List<ClanBoss> bossList = Settings.ClanBossSettings.Bosses;
                var dataList = new List<ClanBossModel>();
                for (int i = 0; i < bossList.Count; i++)
                {
                    var item = new ClanBossModel();
                    item.ClanBoss = new ClanGameChampion(bossList[i], 0);
                    item.CurrentHp = item.ClanBoss.StatsInfo.Hp;
                    item.ClanBossModelType = ClanBossModelType.Locked;
                    dataList.Add(item);
                }
                // Pass order matters because each pass can overwrite the state set by the one
                // before. An active boss shows InProgress rather than Ready, and a boss whose
                // refresh time is still running shows Defeated even if it is also listed as
                // active.
                dataList.Sort((ClanBossModel boss1, ClanBossModel boss2) => boss1.ClanBoss.Order.CompareTo(boss2.ClanBoss.Order));
                SetOpenedBosses(dataList);
                SetActiveBosses(dataList);
                SetKilledBosses(dataList);
                return dataList;
            }
        }

        /// <summary>
        /// Returns the status of the first request sent to that clan, or null when none was sent.
        /// </summary>
        public ClanRequestStatus? ClanStatus(ObjectId clanId)
        {
            for (int i = 0; i < ClanRequestSent.Count; i++)
            {
                if (ClanRequestSent[i].ClanId == clanId)
                {
                    return ClanRequestSent[i].Status;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes only the first request matching the clan id.
        /// </summary>
        public void RemoveClanRequest(ObjectId clanId)
        {
            for (int i = 0; i < ClanRequestSent.Count; i++)
            {
                if (ClanRequestSent[i].ClanId == clanId)
                {
                    ClanRequestSent.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Replaces the entry with the same BossId in place, or appends it if that boss is not yet
        /// in the list.
        /// </summary>
        public void UpdateActiveBoss(ActiveClanBossInfo activeBoss)
        {
            for (int i = 0; i < ActiveBosses.Count; i++)
            {
                if (ActiveBosses[i].BossId == activeBoss.BossId)
                {
                    ActiveBosses[i] = activeBoss;
                    return;
                }
            }
            ActiveBosses.Add(activeBoss);
        }

        /// <summary>
        /// Looks up the name in ClanMembers, but for the user's own character it uses the live user
        /// name instead. An unknown id or an empty name falls back to App.DefaultName.
        /// </summary>
        public string GetMemberName(ObjectId id)
        {
            var value = string.Empty;
            for (int i = 0; i < ClanMembers.Count; i++)
            {
                if (ClanMembers[i].CharacterId == id)
                {
                    value = ClanMembers[i].Name;
                    break;
                }
            }
            if (id == App.UserData.CharacterId)
            {
                value = App.UserInfo.Name.Value;
            }
            return string.IsNullOrEmpty(value) ? App.DefaultName : value;
        }

        /// <summary>
        /// Evolve is treated as one-based: an active boss at Evolve 2 is rebuilt from Evolves[1],
        /// giving CurrentEvolve 2, and its live HP and attacker replace the defaults.
        /// </summary>
        private void SetActiveBosses(List<ClanBossModel> dataList)
        {
            foreach (var activeBoss in ActiveBosses)
            {
                for (int i = 0; i < dataList.Count; i++)
                {
                    if (dataList[i].ClanBoss.BaseId == activeBoss.BossId)
                    {
                        var bossInfo = Settings.GetClanBoss(activeBoss.BossId);
                        dataList[i].ClanBoss = new ClanGameChampion(bossInfo, activeBoss.Evolve - 1);
                        dataList[i].CurrentHp = activeBoss.CurrentHp;
                        dataList[i].AttackingCharacterId = activeBoss.AttackingCharacterId;
                        dataList[i].ClanBossModelType = ClanBossModelType.InProgress;
                    }
                }
            }
        }

        /// <summary>
        /// The first boss is always Ready, and others are Ready up to one order above
        /// MaxKnownBossOrder. With MaxKnownBossOrder 2, orders 1 to 3 are Ready and order 4 onward
        /// stays Locked. CanOpen compares each boss's required clan points with the current clan
        /// points.
        /// </summary>
        private void SetOpenedBosses(List<ClanBossModel> dataList)
        {
            for (int i = 0; i < dataList.Count; i++)
            {
                if (dataList[i].ClanBoss.Order == 1)
                {
                    dataList[i].ClanBossModelType = ClanBossModelType.Ready;
                }
                else if (dataList[i].ClanBoss.Order <= MaxKnownBossOrder + 1) //открытый для атаки, но еще никто не атаковал
                {
                    dataList[i].ClanBossModelType = ClanBossModelType.Ready;
                }
                dataList[i].CanOpen = dataList[i].ClanBoss.RequiredClanPoints <= ClanPoints.Value;
            }
        }

        /// <summary>
        /// A killed boss is marked Defeated with zero HP only while the refresh time computed from
        /// its kill time is still positive. After that it keeps the state from the earlier passes,
        /// though KilledTime is still recorded.
        /// </summary>
        private void SetKilledBosses(List<ClanBossModel> dataList)
        {
            foreach (var killedBoss in KilledBosses)
            {
                for (int i = 0; i < dataList.Count; i++)
                {
                    if (dataList[i].ClanBoss.BaseId == killedBoss.BossId)
                    {
                        dataList[i].KilledTime = killedBoss.TimeStamp;
                        var time = dataList[i].GetClanBossRefreshTime();
                        if (time > TimeSpan.Zero)
                        {
                            dataList[i].ClanBossModelType = ClanBossModelType.Defeated;
                            dataList[i].CurrentHp = 0;
                        }
                    }
                }
            }
        }
    }
}
