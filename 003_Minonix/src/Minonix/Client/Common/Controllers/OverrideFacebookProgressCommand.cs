/*
 * Links the current guest account to a Facebook identity. It sends an override request with the
 * stored guest credentials and the social API's user id and token. On a connected result it stores
 * the returned character id as the linked social id. Success and failure both release the retained
 * command.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network;
using Minonix.Client.SocialNetwork.Data.Statics;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Protocol.Authentication;
using strange.extensions.command.impl;

namespace Minonix.Client.Common.Controllers
{
    public sealed class OverrideFacebookProgressCommand : Command
    {
        [Inject, UsedImplicitly]
        public IApp App { get; private set; }

        [Inject, UsedImplicitly]
        public ISocialNetworkModel SocialNetworkModel { get; set; }

        public override void Execute()
        {
            // Retain keeps the command alive until one of the two callbacks calls Release.
            Retain();

            NetworkManager.Instance.Override(App.Endpoints.Authentication.ToString(), App.UserData.GuestAuthenticationData, new FacebookAuthenticationData
            {
                UserId = SocialApiStatics.UserId,
                Token = SocialApiStatics.AccessToken
            }, OnOverrideSucceed, OnOverrideFailed);
        }

        private void OnOverrideSucceed(ConnectResponse connectResponse)
        {
            LogService.Log(this, LogType.Authentication, "Facebook CharacterId: {0}\n Status: {1}\n Reward: {2}", connectResponse.CharacterId, connectResponse.Status, connectResponse.RewardForConnection);

            // Only a Connected status changes local data; any other status is just logged.
            if (connectResponse.Status == ConnectResponse.ConnectStatus.Connected)
            {
                App.UserData.LinkedSocialId = connectResponse.CharacterId.ToString();
                // The flag is the inverse of RewardForConnection, so a response that offers a
                // reward marks it as not yet collected.
                SocialNetworkModel.RewardForSocialConnectCollected = !connectResponse.RewardForConnection;
            }

            Release();
        }

        private void OnOverrideFailed(string failed)
        {
            LogService.Error(this, LogType.Authentication, "Couldn't override facebook user progress: {0}", failed);

            Release();
        }
    }
}
