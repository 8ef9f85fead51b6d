/*
 * Mediator that links CollectRewardPopup to the data layer. It listens to the popup's
 * CollectRewardSignal from OnRegister until OnRemove.
 */
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Scripts.Core.Services;
using JetBrains.Annotations;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using Motor.Shared.Enums;
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup.CollectRewardPopup
{
    public class CollectRewardMediator : Mediator
    {
        [Inject]
        public CollectRewardPopup View { [UsedImplicitly] get; [UsedImplicitly] set; }

        [Inject]
        public IDataService DataService { [UsedImplicitly] get; [UsedImplicitly] set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.CollectRewardSignal.AddListener(CollectRewardHandler);
        }

        private void CollectRewardHandler(int goalId, string id)
        {
        }

        /// <summary>
        /// The listener is removed before base.OnRemove, mirroring the order used in OnRegister.
        /// </summary>
        public override void OnRemove()
        {
            View.CollectRewardSignal.RemoveListener(CollectRewardHandler);
            base.OnRemove();
        }
    }
}
