/*
 * Connects the defeat reward popup to the server. When the view's claim signal fires, the mediator
 * sends a take-reward request for that one reward id. The popup closes whether the request
 * succeeds or fails.
 */
using System.Collections.Generic;
using Minonix.Client.Core;
using Minonix.Client.Network;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Motor.Shared;
using strange.extensions.mediation.impl;
using Minonix.Core.Logger;

namespace Minonix.Client.Gui.Views.WorldBoss.DefeatBossReward
{
    public sealed class DefeatBossRewardMediator : Mediator
    {
        [Inject]
        [UsedImplicitly]
        public DefeatBossRewardView View { get; private set; }

        [Inject]
        [UsedImplicitly]
        public IApp App { get; private set; }

        public override void OnRegister()
        {
            base.OnRegister();
            // The listener is added on register and removed on remove, so a removed popup cannot
            // send a claim.
            View.ClaimRewardSignal.AddListener(OnClaimReward);
        }

        public override void OnRemove()
        {
            View.ClaimRewardSignal.RemoveListener(OnClaimReward);
            base.OnRemove();
        }

        private void OnClaimReward(ObjectId rewardId)
        {
            NetworkManager.Instance.TakeReward(new List<ObjectId> { rewardId }, success =>
                {
                    // The stored reward is cleared only on success; after a failure it stays in
                    // UserInfo and the popup only closes.
                    App.UserInfo.WorldBossReward = null;
                    App.UserInfo.UpdateReward(success);
                    View.Close();
                }, fail =>
                {
                    LogService.Log(this, LogType.Network, "Couldn't take reward {0}: {1}", rewardId, fail);
                    View.Close();
                });
        }
    }
}
