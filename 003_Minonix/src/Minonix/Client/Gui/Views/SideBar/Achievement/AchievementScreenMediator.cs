/*
 * Links the achievement screen to the data service. While registered, each collect signal from the
 * view requests the reward for its goal id. The reply makes the view rebuild its list whatever its
 * success value.
 */
namespace Minonix.Client.Gui.Views.SideBar.Achievement
{
    using Minonix.Client.Scripts.Core.Services;
    using strange.extensions.mediation.impl;

    internal class AchievementScreenMediator : Mediator
    {
        [Inject]
        public AchievementScreenView View { get; set; }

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

        private void CollectRewardHandler(string achivId, int goalId)
        {
            DataService.CollectAchievementReward(goalId, OnCollect);
        }

        private void OnCollect(bool success)
        {
            View.UpdateContent();
        }
    }
}
