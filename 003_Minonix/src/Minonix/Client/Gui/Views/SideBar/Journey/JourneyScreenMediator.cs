/*
 * Mediator that, while registered, forwards reward-collection requests from the journey screen to
 * the data service.
 */
using Minonix.Client.Core;
using Minonix.Client.Scripts.Core.Services;
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views.SideBar.Journey
{
    public class JourneyScreenMediator : Mediator
    {
        #region injections

        [Inject]
        public JourneyScreenView View { get; set; }

        [Inject]
        public IDataService DataService { get; set; }

        #endregion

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

        /// <summary>
        /// The journey id argument is not used; only the goal id is sent.
        /// </summary>
        private void CollectRewardHandler(string journeyId, int goalId)
        {
            DataService.CollectGoalReward(goalId, OnCollect);
        }

        private void OnCollect(bool success)
        {
        }
    }
}
