/*
 * Strange mediator that subscribes to the reward banner's InitAction and CollectRewardAction on
 * register and removes both on remove. Both handlers have empty bodies, so raising either event
 * has no effect through this mediator.
 */
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Scripts.Core.Services;
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views.Popup.RewardNotification
{
    public class RewardNotificationMediator : Mediator
    {
        [Inject]
        public IApp App { get; set; }

        [Inject]
        public ISettings Settings { get; set; }

        [Inject]
        public RewardNotification View { get; set; }

        [Inject]
        public IDataService DataService { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            View.InitAction += ViewOnInitAction;
            View.CollectRewardAction += CollectRewardHandler;
        }

        public override void OnRemove()
        {
            View.InitAction -= ViewOnInitAction;
            View.CollectRewardAction -= CollectRewardHandler;

            base.OnRemove();
        }

        private void ViewOnInitAction()
        {
        }

        private void CollectRewardHandler()
        {
        }
    }
}
