/*
 * Applies journey goal progress to the goals inside App.Journeys, matching by goal Id across every
 * journey. A reported completion marks the goal Completed in CompletedJourneyGoals and queues one
 * sidebar notification. It is a FullJourney notification with the journey Id when all of that
 * journey's goals are recorded, otherwise a JourneysGoal notification with the goal Id.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.SideBar.RewardNotifications;
using Minonix.Common.Types;
using Minonix.Network.Responses;
using System.Collections.Generic;
using Minonix.Client.Common.Models;

namespace Minonix.Client.Network.Handlers
{
    public class GoalAchivedHandler : BaseHandler<GoalAchievedResponse>
    {
        protected override void Process(GoalAchievedResponse message)
        {
            for (int i = 0; i < message.Goals.Count; i++)
            {
                for (int j = 0; j < App.Journeys.Count; j++)
                {
                    for (int k = 0; k < App.Journeys[j].Goals.Count; k++)
                    {
                        if (App.Journeys[j].Goals[k].Id == message.Goals[i].GoalId)
                        {
                            App.Journeys[j].Goals[k].CurrentAmount = message.Goals[i].CurrentAmount;
                            App.Journeys[j].Goals[k].IsCompleted = message.Goals[i].IsCompleted;
                            if (message.Goals[i].IsCompleted)
                            {
                                // Unlike the event handler, nothing here checks whether the goal
                                // was already recorded, so each report of a completed goal queues
                                // a notification again.
                                if (App.UserInfo.CompletedJourneyGoals.ContainsKey(message.Goals[i].GoalId))
                                {
                                    App.UserInfo.CompletedJourneyGoals[message.Goals[i].GoalId] = GoalStatusType.Completed;
                                }
                                else
                                {
                                    App.UserInfo.CompletedJourneyGoals.Add(message.Goals[i].GoalId, GoalStatusType.Completed);
                                }

                                // Recording first makes the current goal count: in a journey of
                                // four goals with three already recorded, the check passes when
                                // the fourth arrives.
                                if (this.IsAllJourneyGoalsComplete(App.Journeys[j].Goals))
                                {
                                    RewardNotificationManager.Instance.AddToQueque(SidebarTypes.FullJourney, App.Journeys[j].Id);
                                }
                                else
                                {
                                    RewardNotificationManager.Instance.AddToQueque(SidebarTypes.JourneysGoal, message.Goals[i].GoalId);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks journey goals against CompletedJourneyGoals, not against the goals' own
        /// IsCompleted flags; an empty list returns true.
        /// </summary>
        private bool IsAllJourneyGoalsComplete(List<HeroesGoal> goals)
        {
            for (int i = 0; i < goals.Count; i++)
            {
                if (!App.UserInfo.CompletedJourneyGoals.ContainsKey(goals[i].Id))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
