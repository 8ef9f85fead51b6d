/*
 * Tracks campaign progress: completed missions keyed by mission id, the ids of opened missions,
 * quests and campaigns, and the current mission ids. Initialize seeds this state from lists of
 * current missions, completed missions and special quests. UpdateMissionResult, UpdateProgress and
 * UpdateSpecialQuestProgress apply later changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Minonix.Client.Gui.Views.New.FindIt.Domain;
using Motor.Protocol.Messages;
using Motor.Shared.Enums;

namespace Minonix.Client.Common.Models.Progress
{
    public interface ICampaignProgress
    {
        Dictionary<int, CompletedMission> CompletedMissionIds { get; }
        List<int> OpenedMissions { get; }
        List<int> OpenedQuests { get; }
        HashSet<int> OpenedCampaigns { get; }
        
        /// <summary>
        /// Read-only wrapper, so callers cannot add or remove current mission ids through it.
        /// </summary>
        ReadOnlyCollection<int> CurrentMissionIds { get; }

        void Initialize(List<int> currentMissions, List<CompletedMission> completedMissions, List<SpecialQuest> specialQuestsProgress);
        void UpdateMissionResult(int missioId, MissionStar stars);
        void UpdateProgress(List<int> currentMissionIds);

        int GetLastOpenCampaignId(bool includeComingSoon);
        int GetLastOpenQuestId(bool includeComingSoon);

        SpecialQuestProgress GetSpecialQuestProgress(int questId);
        void UpdateSpecialQuestProgress(List<SpecialQuest> specialQuests);
        /// <summary>
        /// T does not appear among the parameters, so callers must name it explicitly, as in
        /// GetFindElementIns&lt;SomeType&gt;(id).
        /// </summary>
        List<IFindElementIn> GetFindElementIns<T>(int id);
    }
}
