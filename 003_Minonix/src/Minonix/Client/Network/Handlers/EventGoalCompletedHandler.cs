/*
 * Applies event goal progress grouped by event id, copying each goal's amount and completion flag
 * onto the cached goal from App.GetEventGoalById. A goal reported completed for the first time is
 * recorded in CompletedEventsGoals. It then produces one sidebar notification, either for the
 * whole event or for the single goal.
 */
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.SideBar.RewardNotifications;
using Minonix.Common.Models;
using Minonix.Common.Types;
using Minonix.Network.Responses;

namespace Minonix.Client.Network.Handlers
{
    public class EventGoalCompletedHandler : BaseHandler<EventGoalsAchievedResponse>
    {
        protected override void Process(EventGoalsAchievedResponse message)
        {

            foreach (var keyValuePair in message.Goals)
            {
                for (int j = 0; j < keyValuePair.Value.Count; j++)
                {
                    HeroesGoal eventGoal = App.GetEventGoalById(keyValuePair.Value[j].GoalId);
                    eventGoal.CurrentAmount = keyValuePair.Value[j].CurrentAmount;
                    eventGoal.IsCompleted = keyValuePair.Value[j].IsCompleted;
                    if (keyValuePair.Value[j].IsCompleted)
                    {
                        // A goal already recorded as completed is skipped here, so repeated
                        // reports do not queue a second notification.
                        if (App.UserInfo.CompletedEventsGoals.ContainsKey(keyValuePair.Value[j].GoalId))
                        {
                            continue;
                        }
                        else
                        {
                            App.UserInfo.CompletedEventsGoals.Add(keyValuePair.Value[j].GoalId, GoalStatusType.Completed);
                            // The goal was recorded just above, so it counts. Example: an event
                            // has three goals, two were recorded before, and this is the third;
                            // the check passes, and a FullEvents notification keyed by event id is
                            // queued instead of the goal one.
                            if (this.IsAllEventGoalsComplete(App.GetHeroesEventById(keyValuePair.Key).Goals))
                            {
                                RewardNotificationManager.Instance.AddToQueque(SidebarTypes.FullEvents, keyValuePair.Key);
                            }
                            else
                            {
                                RewardNotificationManager.Instance.AddToQueque(SidebarTypes.Events, keyValuePair.Value[j].GoalId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when every goal Id is in CompletedEventsGoals; an empty list gives true.
        /// </summary>
        private bool IsAllEventGoalsComplete(List<HeroesGoal> goals)
        {
            for (int i = 0; i < goals.Count; i++)
            {
                if (!App.UserInfo.CompletedEventsGoals.ContainsKey(goals[i].Id))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
