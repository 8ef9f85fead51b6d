/*
 * Responds to a user notification by asking the mailbox service for its count, but only when the
 * notification reports a defeated world boss. When that request succeeds, it dispatches the signal
 * to take the boss defeat reward. Any other notification type ends the command at once.
 */
using System;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.WorldBoss.Signals;
using Minonix.Client.Network;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using strange.extensions.command.impl;

namespace Minonix.Client.Gui.Views.WorldBoss.Commands
{
    public sealed class BossDefeatedCommand : Command
    {
        [Inject]
        [UsedImplicitly]
        public UserNotificationResponse Response { get; private set; }

        [Inject]
        [UsedImplicitly]
        public IMailBoxService MailBoxService { get; private set; }

        [Inject]
        [UsedImplicitly]
        public TakeBossDefeatRewardSignal TakeBossDefeatRewardSignal { get; private set; }

        public override void Execute()
        {
            // Retained across the mailbox request, which only a defeated boss makes.
            if (Response.Type == UserNotificationResponse.NotificationType.WorldBossDefeated)
            {
                Retain();
                MailBoxService.GetMailBoxCount(OnGetInboxResponce);
            }
        }

        /// <summary>
        /// Release runs on both outcomes, so a failed mailbox request still ends the retained
        /// command; the reward signal is sent only on success.
        /// </summary>
        private void OnGetInboxResponce(bool success)
        {
            if (success)
            {
                TakeBossDefeatRewardSignal.Dispatch();
            }

            Release();
        }
    }
}
