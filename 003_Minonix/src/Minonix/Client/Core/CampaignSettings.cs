/*
 * Indexes campaign data for lookups. Setting Campaigns rebuilds a quest-by-id map, a
 * quest-to-campaign map and the campaign play order, while Missions is assigned separately and
 * searched per quest. The getters chain these maps, for example mission to quest to campaign when
 * building an analytics index. GetQuestData combines them with the user's campaign progress from
 * the app to describe one quest's missions, stars and last open mission. A lookup that misses logs
 * a warning and returns the default value, so callers that chain lookups must handle a missing
 * entry.
 */
namespace Minonix.Client.Core
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Assets.Scripts.Framework.Utils;
    using Client.Gui.Views.Screens.Models;
    using Minonix.Utils.Logger;
    using Minonix.Core.Logger;
    using Motor.Model;
    using Motor.Protocol.Messages;
    using Motor.Shared.Enums;
    using UnityEngine;
    using LogType = Minonix.Core.Logger.LogType;

    public class CampaignSettings : ICampaignSettings
    {
        private readonly IApp _app;

        private Dictionary<int, Campaign> _campaigns;

        public CampaignSettings(IApp app)
        {
            _app = app;
        }

        /// <summary>
        /// Campaign ids that start at the first campaign and follow each campaign's first entry in
        /// CampaignIdsToOpen; rebuilt on every Campaigns assignment.
        /// </summary>
        public ReadOnlyCollection<int> CampaignsOrder { get; private set; }

        public Dictionary<int, Quest> Quests { get; private set; }

        public Dictionary<int, Campaign> QuestsIdToCampaignIdMap { get; private set; }

        public Dictionary<int, Campaign> Campaigns
        {
            get
            {
                return _campaigns;
            }

            // Both derived maps are recreated from scratch, and Dictionary.Add throws if two
            // campaigns list the same quest id. BuildCampaignsOrder runs last and needs the first
            // campaign from the game settings to be present.
            set
            {
                _campaigns = value;
                Quests = new Dictionary<int, Quest>();
                QuestsIdToCampaignIdMap = new Dictionary<int, Campaign>();
                foreach (var campaign in _campaigns)
                {
                    foreach (var quest in campaign.Value.Quests)
                    {
                        Quests.Add(quest.Id, quest);
                        QuestsIdToCampaignIdMap.Add(quest.Id, campaign.Value);
                    }
                }

                BuildCampaignsOrder();
            }
        }

        /// <summary>
        /// Must be assigned before any mission lookup; it is not derived from Campaigns.
        /// </summary>
        public Dictionary<int, Mission> Missions { get; set; }

        public int TutorialCampaignId
        {
            get
            {
                return _app.Settings.GameSettings.FirstCampaignId;
            }
        }

        /// <summary>
        /// Scans all missions for this quest and returns them ordered by Order; an unknown quest
        /// gives an empty list.
        /// </summary>
        public List<Mission> GetQuestMissions(int questId)
        {
            var missions = new List<Mission>();
            foreach (var mission in Missions)
            {
                if (mission.Value.QuestId == questId)
                {
                    missions.Add(mission.Value);
                }
            }

            missions.Sort((m1, m2) => m1.Order.CompareTo(m2.Order));
            return missions;
        }

        public Mission GetMission(int missionId)
        {
            Mission mission;
            if (!Missions.TryGetValue(missionId, out mission))
            {
                LogService.Warning(this, LogType.Data, "mission with id={0} not found", missionId);
            }

            return mission;
        }

        public Campaign GetCampaignById(int campaignId)
        {
            Campaign campaign;
            if (Campaigns.TryGetValue(campaignId, out campaign))
            {
                return campaign;
            }

            Debug.LogWarning("No quest with campaign id " + campaignId);
            return null;
        }

        public Quest GetQuestById(int questId)
        {
            Quest quest;
            if (!Quests.TryGetValue(questId, out quest))
            {
                LogService.Warning(this, LogType.Data, "quest with id={0} not found", questId);
            }

            return quest;
        }

        public Campaign GetCampaignByQuestId(int questId)
        {
            Campaign campaign;
            if (!QuestsIdToCampaignIdMap.TryGetValue(questId, out campaign))
            {
                LogService.Warning(this, LogType.Data, "No campaign is linked to quest id={0}", questId);
            }

            return campaign;
        }

        /// <summary>
        /// Finds the special quest whose SpecialParameters.QuestId points at the given quest;
        /// special quests without parameters are skipped with a warning.
        /// </summary>
        public Quest GetSpecialQuestForCurentQuestId(int questId)
        {
            foreach (KeyValuePair<int, Quest> questKeyPair in Quests)
            {
                if (questKeyPair.Value.IsSpecial)
                {
                    if (questKeyPair.Value.SpecialParameters == null)
                    {
                        Debug.LogWarning("Quest with id: " + questId + " marked special but does not have SpecialParameters!");
                        continue;
                    }

                    if (questKeyPair.Value.SpecialParameters.QuestId == questId)
                    {
                        return questKeyPair.Value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the quest with this id only when it is marked special, and null otherwise.
        /// </summary>
        public Quest GetSpecialQuestByQuestId(int questId)
        {
            foreach (KeyValuePair<int, Quest> questKeyPair in Quests)
            {
                if (questKeyPair.Value.IsSpecial == false)
                {
                    continue;
                }

                if (questKeyPair.Value.Id == questId)
                {
                    return questKeyPair.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Chains the mission, quest and campaign lookups, so each one must exist. A mission with
        /// Order 0 contributes "1", giving campaign_quest_1 built from the ForGameAnalytics forms
        /// of the identifiers.
        /// </summary>
        public string GetMissionIndex(int missionId)
        {
            Mission currentMission = GetMission(missionId);
            Quest currentQuest = GetQuestById(currentMission.QuestId);
            Campaign campaign = GetCampaignByQuestId(currentQuest.Id);
            return SymbolUtil.ForGameAnalytics(campaign.Identifier) + "_" + SymbolUtil.ForGameAnalytics(currentQuest.Identifier) + "_" + SymbolUtil.ForGameAnalytics((currentMission.Order + 1).ToString());
        }

        /// <summary>
        /// Resolves the campaign from the quest first, so a quest with no linked campaign cannot be
        /// described through this overload.
        /// </summary>
        public QuestData GetQuestData(int questId)
        {
            Campaign campaign = GetCampaignByQuestId(questId);
            return GetQuestData(campaign.Id, questId);
        }

        public QuestData GetQuestData(int campaignId, int questId)
        {
            QuestData data = new QuestData
            {
                Campaign = GetCampaignById(campaignId),
                IsLastQuest = IsLastQuest(questId),
                Quest = GetQuestById(questId),
                SpecialQuest = GetSpecialQuestForCurentQuestId(questId)
            };

            List<Mission> missions = GetQuestMissions(questId);
            missions.Sort((m1, m2) => m1.Order.CompareTo(m2.Order));
            data.Missions = missions;
            data.MissionStars = new List<MissionStar>(data.Missions.Count);

            // LastOpenMissionIndex ends as the highest index whose mission is current; if no
            // mission is current, it keeps whatever QuestData set it to.
            ReadOnlyCollection<int> currentMissionIds = _app.UserInfo.CampaignProgress.CurrentMissionIds;
            Dictionary<int, CompletedMission> completedMissions = _app.UserInfo.CampaignProgress.CompletedMissionIds;
            for (int i = 0; i < data.Missions.Count; i++)
            {
                if (currentMissionIds.Contains(data.Missions[i].Id))
                {
                    data.LastOpenMissionIndex = i;
                }

                // Adds one star entry per mission, None unless that mission is completed, so
                // MissionStars stays index-aligned with Missions.
                data.MissionStars.Add(MissionStar.None);
                if (completedMissions.ContainsKey(data.Missions[i].Id))
                {
                    data.MissionStars[i] = completedMissions[data.Missions[i].Id].Stars;
                }
            }

            return data;
        }

        /// <summary>
        /// Follows only the first id in each CampaignIdsToOpen list. Every campaign on the chain
        /// must exist in Campaigns, and the chain must end at a campaign with no ids to open, or
        /// the walk does not finish normally.
        /// </summary>
        private void BuildCampaignsOrder()
        {
            List<int> orderList = new List<int>();

            int campaignId = _app.Settings.GameSettings.FirstCampaignId;
            Campaign campaign = GetCampaignById(campaignId);
            orderList.Add(campaignId);

            while (campaign.CampaignIdsToOpen != null && campaign.CampaignIdsToOpen.Count > 0)
            {
                campaignId = campaign.CampaignIdsToOpen[0];
                campaign = GetCampaignById(campaignId);
                orderList.Add(campaignId);
            }

            CampaignsOrder = orderList.AsReadOnly();
        }

        /// <summary>
        /// True when this quest is the one that progress reports as last open.
        /// </summary>
        private bool IsLastQuest(int questId)
        {
            return _app.UserInfo.CampaignProgress.GetLastOpenQuestId(false) == questId;
        }
    }
}
