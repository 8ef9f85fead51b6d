/*
 * Displays one goal of an event as a sidebar row on BaseGoalItem. Init fills the description,
 * icons and counters from the goal and picks the state from App.UserInfo.CompletedEventsGoals. A
 * claim plays the reward animation, marks the row collected and then calls OnClick from the base
 * item.
 */
namespace Minonix.Client.Gui.Views.SideBar.Events
{
    using Minonix.Client.Common.Models;
    using Minonix.Client.Core;
    using Minonix.Common.Types;
    using Animation;

    /// <summary>
    /// Event's goal view.
    /// </summary>
    public class EventsGoalItemView : BaseGoalItem
    {
        #region PrivateFields

        private int _rewardCount;
        private string _eventId;

        #endregion

        #region PublicMethod

        /// <summary>
        /// Init goal item.
        /// </summary>
        /// <param name="goal">Goal container.</param>
        /// <param name="eventId">Parent event id.</param>
        public void Init(HeroesGoal goal, string eventId)
        {
            Goal = goal;
            _eventId = eventId;
            _sidebarGoalItemViewSettings.DescriptionText.UpdateValue("eventGoal_" + Goal.Id);
            SetTaskIcon();
            SetRewardIcon();
            // Any entry for this goal, whatever its status, shows the counters as complete.
            // Completed makes the row claimable, and other statuses show it as collected.
            foreach (var completeGoal in App.UserInfo.CompletedEventsGoals)
            {
                if (goal.Id != completeGoal.Key)
                    continue;
                SetTaskCounts(true);
                if (completeGoal.Value == GoalStatusType.Completed)
                {
                    EnableCollectBtn();
                }
                else
                {
                    SetCollectedState();
                }
                return;
            }
            // Reached only when no entry exists, so the counters show current progress.
            SetTaskCounts(false);
            DisableCollectBtn();
        }

        #endregion

        #region PrivateMethod

        protected override void CollectButtonClickHandler()
        {
            PlayAnimation(() =>
            {
                SetCollectedState();
                OnClick();
            });
        }

        #endregion
    }
}
