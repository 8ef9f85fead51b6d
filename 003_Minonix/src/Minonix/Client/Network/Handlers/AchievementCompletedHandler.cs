/*
 * Applies achievement progress from the server to the cached App.Achievements by matching each
 * entry's GoalId with an achievement Id; entries with no match are ignored. For each completed
 * entry it queues a sidebar reward notification and records the goal as Completed in the user's
 * CompletedAchievements.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.SideBar.RewardNotifications;
using Minonix.Common.Types;
using Minonix.Network.Responses;

namespace Minonix.Client.Network.Handlers
{
    public class AchievementCompletedHandler : BaseHandler<AchievementCompletedResponse>
    {
        protected override void Process(AchievementCompletedResponse message)
        {
            for (int i = 0; i < message.Achievements.Count; i++)
            {
                for (int j = 0; j < App.Achievements.Count; j++)
                {
                    // The inner loop does not stop at the first match, so every cached entry with
                    // that Id is updated. A notification is queued per match, and again each time
                    // the server reports the goal completed.
                    if (App.Achievements[j].Id == message.Achievements[i].GoalId)
                    {
                        App.Achievements[j].CurrentAmount = message.Achievements[i].CurrentAmount;
                        App.Achievements[j].IsCompleted = message.Achievements[i].IsCompleted;

                        if (message.Achievements[i].IsCompleted)
                        {
                            RewardNotificationManager.Instance.AddToQueque(SidebarTypes.AchievementGoal, message.Achievements[i].GoalId);

                            if (App.UserInfo.CompletedAchievements.ContainsKey(message.Achievements[i].GoalId))
                            {
                                App.UserInfo.CompletedAchievements[message.Achievements[i].GoalId] = GoalStatusType.Completed;
                            }
                            else
                            {
                                App.UserInfo.CompletedAchievements.Add(message.Achievements[i].GoalId, GoalStatusType.Completed);
                            }
                        }
                    }
                }
            }
        }
    }
}
