/*
 * Looks up campaign configuration: campaigns, quests and missions keyed by int id, a campaign
 * order and a map from quest id to campaign. Getters resolve an id to its record, a quest's
 * missions, its special quest or its quest data.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Minonix.Client.Gui.Views.Screens.Models;
using Motor.Model;

namespace Minonix.Client.Core
{
    public interface ICampaignSettings
    {
        /// <summary>
        /// Read-only wrapper, so the campaign order cannot be changed through it.
        /// </summary>
        ReadOnlyCollection<int> CampaignsOrder { get; }
        Dictionary<int, Quest> Quests { get; }
        Dictionary<int, Campaign> QuestsIdToCampaignIdMap { get; }
        Dictionary<int, Campaign> Campaigns { get; set; }
        Dictionary<int, Mission> Missions { get; set; }
        int TutorialCampaignId { get; }
        List<Mission> GetQuestMissions(int questId);
        Mission GetMission(int missionId);
        Campaign GetCampaignById(int campaignId);
        Quest GetQuestById(int questId);
        Campaign GetCampaignByQuestId(int questId);
        Quest GetSpecialQuestForCurentQuestId(int questId);
        Quest GetSpecialQuestByQuestId(int questId);
        string GetMissionIndex(int missionId);
        QuestData GetQuestData(int questId);
        /// <summary>
        /// This overload takes the campaign id along with the quest id.
        /// </summary>
        QuestData GetQuestData(int campaignId, int questId);
    }
}
