using System;
using System.Collections.Generic;
using System.Linq;
using Motor.Protocol.Messages;

namespace Motor.Client.Network.Dispatcher
{
	public class MessageDispatcher
	{
		/// <summary>
		/// One-off handlers keyed by correlation id; each is removed after its first matching
		/// message.
		/// </summary>
		private readonly List<Subscriber> _localSubscribers;
		/// <summary>
		/// One combined delegate per message type; several handlers for a type chain in
		/// subscription order.
		/// </summary>
		private readonly Dictionary<Type, Delegate> _globalSubscribers;

		public MessageDispatcher()
		{
			_localSubscribers = new List<Subscriber>();
			_globalSubscribers = new Dictionary<Type, Delegate>();
		}

		/// <summary>
		/// Subscribes the specified handler to handle both messages locally.
		/// The local subscribed handler will be called only once per correlation id.
		/// </summary>
		/// <typeparam name="T1">The first type of message handled by the specified handler.</typeparam>
		/// <typeparam name="T2">The second type of message handled by the specified handler.</typeparam>
		/// <param name="correlationId">The correlation ID.</param>
		/// <param name="handler1">The first handler to subscribe.</param>
		/// <param name="handler2">The second handler to subscribe.</param>
		public void Subscribe<T1, T2>(int correlationId, MessageHandler<T1> handler1, MessageHandler<T2> handler2)
			where T1 : IMessage where T2 : IMessage
		{
			_localSubscribers.Add(new Subscriber<T1, T2>(correlationId, handler1, handler2));
		}

		/// <summary>
		/// Subscribes the specified handler to handle the specified type of message globally.
		/// </summary>
		/// <typeparam name="T">The type of message to handle.</typeparam>
		/// <param name="handler">The handler to subscribe.</param>
		public void Subscribe<T>(MessageHandler<T> handler)
			where T : IMessage
		{
			// TryGetValue leaves this null when the type has no handlers yet, and Delegate.Combine
			// with null returns the handler alone.
			Delegate currentHandler;
			_globalSubscribers.TryGetValue(typeof(T), out currentHandler);
			_globalSubscribers[typeof(T)] = Delegate.Combine(currentHandler, handler);
		}

		/// <summary>
		/// Unsubscribes the specified handler from handling the specified type of message globally.
		/// </summary>
		/// <typeparam name="T">The type of message to unhandle.</typeparam>
		/// <param name="handler">The handler to unsubscribe.</param>
		public void Unsubscribe<T>(MessageHandler<T> handler)
			where T : IMessage
		{
			Delegate currentHandler;
			_globalSubscribers.TryGetValue(typeof(T), out currentHandler);
			// Delegate.Remove returns null when the last handler goes, so the key stays with a
			// null value; Dispatch checks for that.
			_globalSubscribers[typeof(T)] = Delegate.Remove(currentHandler, handler);
		}

		/// <summary>
		/// Unsubscribes all handlers locally and globally.
		/// </summary>
		public void UnsubscribeAll()
		{
			_localSubscribers.Clear();
			_globalSubscribers.Clear();
		}

		/// <summary>
		/// Dispatches a message to its subscribed handlers.
		/// </summary>
		/// <param name="client">The client with an open connection.</param>
		/// <param name="header">The header.</param>
		/// <param name="message">The message received.</param>
		/// <returns><c>true</c> if a handler subscribed for that message; otherwise, <c>false</c>.</returns>
		public bool Dispatch(MotorClient client, MessageHeader header, IMessage message)
		{
			bool result = false;

			//Check if there is a local subscriber for the message correlation id.
			Subscriber localListener = _localSubscribers.FirstOrDefault(x => x.CorrelationId == header.CorrelationId);
			if (localListener != null)
			{
				result = localListener.Invoke(client, message);
				// The subscriber is removed even when neither of its handlers accepted the message
				// type.
				_localSubscribers.Remove(localListener); // Local subscribers are removed once a message with their correlation id arrives.
			}

			//Check if there is a global subscribed to message.
			Delegate globalListener;
			// Lookup uses the exact runtime type, so handlers subscribed for a base type or
			// interface are not matched.
			bool handledGlobally = _globalSubscribers.TryGetValue(message.GetType(), out globalListener);
			if (handledGlobally && globalListener != null)
			{
				// DynamicInvoke wraps an exception thrown by a handler in
				// TargetInvocationException.
				globalListener.DynamicInvoke(client, message);
				// A message can reach both a local and a global handler; either one makes the
				// result true.
				result = true;
			}

			return result;
		}

		/// <summary>
		/// Checks if there are any expired subscriptions given the specified timespan.
		/// </summary>
		/// <param name="timeout">The timeout.</param>
		/// <returns><c>true</c> if there are any expired subscriptions; otherwise, <c>false</c>.</returns>
		public bool HasExpiredSubscription(TimeSpan timeout)
		{
			// Stops at the first expired subscriber; expired subscribers are only reported, not
			// removed.
			for (int i = 0; i < _localSubscribers.Count; i++)
			{
				if (_localSubscribers[i].Expired(timeout))
					return true;
			}

			return false;
		}
	}
}
