/*
 * Bridges server push notifications into the in-process publisher. Initialize subscribes a fixed
 * set of eleven clan notification types on the client, and each arriving notification is logged
 * and handed to the base class's Publish for delivery to its subscribers. Types not registered
 * here are never forwarded by this class.
 */
using System;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Client.Network;
using Motor.Protocol.Messages;

namespace Network.Publisher
{
    public sealed class MotorPublisher : NetworkPublisher
    {
        /// <summary>
        /// Each call adds the subscriptions again on the given client, so it is meant to run once
        /// per client.
        /// </summary>
        public void Initialize(MotorClient client)
        {            
            client.Subscribe<AskClanArtifactNotification>(NotificationHandler<AskClanArtifactNotification>);
            client.Subscribe<VoteForClanArtifactNotification>(NotificationHandler<VoteForClanArtifactNotification>);
            client.Subscribe<PromoteClanMemberNotification>(NotificationHandler<PromoteClanMemberNotification>);
            client.Subscribe<AcceptJoinClanNotification>(NotificationHandler<AcceptJoinClanNotification>);
            client.Subscribe<DisbandClanNotification>(NotificationHandler<DisbandClanNotification>);
            client.Subscribe<KickClanMemberNotification>(NotificationHandler<KickClanMemberNotification>);
            client.Subscribe<JoinClanNotification>(NotificationHandler<JoinClanNotification>);
            client.Subscribe<OpenClanBossNotification>(NotificationHandler<OpenClanBossNotification>);
            client.Subscribe<StartClanBossNotification>(NotificationHandler<StartClanBossNotification>);
            client.Subscribe<FinishClanBossNotification>(NotificationHandler<FinishClanBossNotification>);
            client.Subscribe<LeaveClanNotification>(NotificationHandler<LeaveClanNotification>);
        }
        
        /// <summary>
        /// T only picks the client subscription and the logged type name; delivery then depends on
        /// Publish, which looks up subscribers by the message's runtime type.
        /// </summary>
        private void NotificationHandler<T>(MotorClient sender, T message) where T : IMessage
        {
            LogService.Log(this, LogType.Notification, "Recived server notification: {0}", typeof(T));
            Publish(message);
        }
    }
}
