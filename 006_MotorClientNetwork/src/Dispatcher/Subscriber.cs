using System;
using Motor.Protocol.Messages;

namespace Motor.Client.Network.Dispatcher
{
	public class Subscriber<T1, T2> : Subscriber
		where T1 : IMessage
		where T2 : IMessage
	{
		private readonly MessageHandler<T1> _handler1;
		private readonly MessageHandler<T2> _handler2;

		public Subscriber(int correlationId, MessageHandler<T1> handler1, MessageHandler<T2> handler2)
			: base(correlationId)
		{
			_handler1 = handler1;
			_handler2 = handler2;
		}

		public override bool Invoke(MotorClient client, IMessage message)
		{
			// The handlers are tried in order, so a message matching both types goes only to the
			// first handler.
			if (_handler1 != null && message is T1)
			{
				_handler1(client, (T1) message);
				return true;
			}

			if (_handler2 != null && message is T2)
			{
				_handler2(client, (T2) message);
				return true;
			}

			// False when the message matches neither type or the matching handler is null.
			return false;
		}
	}

	public abstract class Subscriber
	{
		private readonly int _correlationId;
		private readonly DateTime _created;

		public abstract bool Invoke(MotorClient client, IMessage message);

		protected Subscriber(int correlationId)
		{
			_correlationId = correlationId;
			_created = DateTime.UtcNow;
		}

		public int CorrelationId
		{
			get { return _correlationId; }
		}

		public bool Expired(TimeSpan timeout)
		{
			// Expires once the timeout has elapsed since construction, e.g. created at 10:00:00
			// with 30 seconds expires at 10:00:30.
			return DateTime.UtcNow >= _created + timeout;
		}

		/// <summary>
		/// Equality and hashing use only the correlation id, so two subscribers with the same id
		/// compare equal.
		/// </summary>
		public override int GetHashCode()
		{
			return _correlationId;
		}

		public override bool Equals(object obj)
		{
			var subscriber = obj as Subscriber;
			return subscriber != null && subscriber.CorrelationId == _correlationId;
		}
	}
}
