/*
 * Sends a star rating with a comment and marks feedback as received, each with typed callbacks.
 */
using System;
using Motor.Protocol.Messages;

namespace Minonix.Client.Network.Proxy
{
    public interface IFeedbackProxy : IDisposable
    {
        void Feedback(int stars, string comment, Action<FeedbackSuccess> succeed, Action<FeedbackFail> failed);
        void SetFeedbackReceived(Action<SetFeedbackReceivedSuccess> succeed, Action<SetFeedbackReceivedFail> failed);
    }
}
