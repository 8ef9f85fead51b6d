/*
 * Links the events screen to the data service. While registered, each collect signal from the view
 * sends its event id and goal id to CollectEventGoalReward.
 */
namespace Minonix.Client.Gui.Views.SideBar.Events
{
    using Minonix.Client.Scripts.Core.Services;
    using strange.extensions.mediation.impl;

    /// <summary>
    /// Mediator for events screen.
    /// </summary>
    public class EventScreenMediator : Mediator
    {
        [Inject]
        public EventsScreenView View { get; set; }

        [Inject]
        public IDataService DataService { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            View.CollectRewardSignal.AddListener(CollectRewardHandler);
        }

        public override void OnRemove()
        {
            View.CollectRewardSignal.RemoveListener(CollectRewardHandler);

            base.OnRemove();
        }

        private void CollectRewardHandler(string eventId, int goalId)
        {
            DataService.CollectEventGoalReward(eventId, goalId, OnCollect);
        }

        /// <summary>
        /// This is passed as the completion callback; the success flag is not read and the view is
        /// not refreshed here.
        /// </summary>
        private void OnCollect(bool success)
        {
        }
    }
}
