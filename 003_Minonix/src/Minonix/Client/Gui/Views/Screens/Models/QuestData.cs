/*
 * Data for one campaign quest as shown on an island: its campaign, quest, special quest, missions,
 * earned stars and the index of the last open mission. Answers whether a mission is unlocked or
 * last, and whether the quest reward can still be earned. The constructor sets
 * LastOpenMissionIndex to -1, which counts every mission as unlocked.
 */
namespace Minonix.Client.Gui.Views.Screens.Models
{
    using System.Collections.Generic;

    using Minonix.Client.Core;

    using Motor.Model;
    using Motor.Shared.Enums;

    public sealed class QuestData
    {
        public QuestData()
        {
            LastOpenMissionIndex = -1;
        }
        public Campaign Campaign { get; set; }

        public bool IsLastQuest { get; set; }

        public Quest Quest { get; set; }

        public Quest SpecialQuest { get; set; }

        public List<Mission> Missions { get; set; }

        public List<MissionStar> MissionStars { get; set; }

        public int LastOpenMissionIndex { get; set; }

        public bool IsMissionUnlocked(int index)
        {
            // With -1 every index is unlocked. Example: with 3, indices 0 to 2 are unlocked unless
            // that mission's id equals MapInfo.NewMissionId, and index 3 or higher is locked.
            return LastOpenMissionIndex == -1 || (index < LastOpenMissionIndex && Missions[index].Id != MapInfo.NewMissionId);
        }

        public bool IsLastMission(int index)
        {
            return index == Missions.Count - 1;
        }

        public bool IsRewardAvailable()
        {
            // True only for the last quest when it has rewards and its final mission has no star
            // yet: either fewer star entries than missions, or a last entry of None. Example: 5
            // missions and 4 star entries gives true.
            return IsLastQuest && Quest.Rewards != null && Quest.Rewards.Count > 0 &&
                   (MissionStars.Count < Missions.Count || MissionStars[Missions.Count - 1] == MissionStar.None);
        }
    }
}
