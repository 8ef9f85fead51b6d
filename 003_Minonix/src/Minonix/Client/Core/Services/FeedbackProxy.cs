/*
 * Passes feedback requests straight to the NetworkManager singleton. Both methods forward the
 * caller's success and failure callbacks unchanged and keep no state of their own.
 */
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network;
using Motor.Protocol.Messages;
using System;
namespace Minonix.Client.Core.Services
{
    public class FeedbackProxy : IFeedbackProxy
    {
        public void Feedback(int stars, string comment, Action<FeedbackSuccess> succeed, Action<FeedbackFail> failed)
        {
            MonoSingleton<NetworkManager>.Instance.SendFeedback(stars, comment, succeed, failed);
        }

        public void SetFeedbackReceived(Action<SetFeedbackReceivedSuccess> succeed, Action<SetFeedbackReceivedFail> failed)
        {
            MonoSingleton<NetworkManager>.Instance.SetFeedbackReceived(succeed, failed);
        }
    }
}
