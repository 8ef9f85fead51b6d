/*
 * Sends a star rating with a comment, and marks feedback as received. Each call has success and
 * failure callbacks typed by message.
 */
using Motor.Protocol.Messages;
using System;

namespace Minonix.Client.Core.Services
{
    public interface IFeedbackProxy
    {
        void Feedback(int stars, string comment, Action<FeedbackSuccess> succeed, Action<FeedbackFail> failed);
        void SetFeedbackReceived(Action<SetFeedbackReceivedSuccess> succeed, Action<SetFeedbackReceivedFail> failed);
    }
}
