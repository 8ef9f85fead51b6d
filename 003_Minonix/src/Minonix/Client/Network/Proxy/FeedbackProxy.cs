/*
 * Sends player feedback through the client passed to the base. One method sends a star rating with
 * a comment, and the other marks feedback as received.
 */
using System;
using Motor.Client.Network;
using Motor.Protocol.Messages;

namespace Minonix.Client.Network.Proxy
{
	public class FeedbackProxy : NetworkProxy, IFeedbackProxy, IDisposable
	{
		public FeedbackProxy(MotorClient client) : base(client)
		{
		}

		/// <summary>
		/// stars and comment are sent unchanged, with no range check here. Both callbacks are
		/// invoked directly, so they must be non-null.
		/// </summary>
		public void Feedback(int stars, string comment, Action<FeedbackSuccess> succeed, Action<FeedbackFail> failed)
		{
			var feedbackMessage = new Feedback
			{
				Stars = stars,
				Comment = comment
			};

			Client.SendMessage<FeedbackSuccess, FeedbackFail>(feedbackMessage, (sender, message) => succeed(message), (sender, message) => failed(message));
		}

		public void SetFeedbackReceived(Action<SetFeedbackReceivedSuccess> succeed, Action<SetFeedbackReceivedFail> failed)
		{
			// Unlike Feedback, both callbacks may be null here because they are invoked with
			// ?.Invoke.
			var setFeedbackReceivedMessage = new SetFeedbackReceived();
			Client.SendMessage<SetFeedbackReceivedSuccess, SetFeedbackReceivedFail>(setFeedbackReceivedMessage, (sender, message) => succeed?.Invoke(message), (sender, message) => failed?.Invoke(message));
		}
	}
}
