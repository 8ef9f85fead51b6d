using System;
using System.Collections.Generic;
using Minonix.Network;
using Indigo.Network.Shared;

namespace Heroes.Client.Network.Dispatcher
{
	public class MessageDispatcher : IDispatcher
    {
        private readonly Dictionary<Int32, ISubscriber> _localSubscribers;
        private readonly Dictionary<Type, Delegate> _globalSubscribers;

        public MessageDispatcher()
        {
            _localSubscribers = new Dictionary<Int32, ISubscriber>();
            _globalSubscribers = new Dictionary<Type, Delegate>();
        }

        /// <summary>
        /// A second subscription with the same correlation id replaces the earlier handler.
        /// </summary>
        public void Subscribe<T>(int correlationId, MessageHandler<T> handler) where T : IMessage, new()
        {
            _localSubscribers[correlationId] = new Subscriber<T>(handler);
        }

        public void Subscribe<T>(MessageHandler<T> handler) where T : IMessage
        {
            // Populate events if they aren't initialized
            Delegate d;
            _globalSubscribers.TryGetValue(typeof(T), out d);
            // Combining with a null delegate yields the handler itself, so the first subscription
            // needs no special case.
            _globalSubscribers[typeof(T)] = Delegate.Combine(d, handler);
        }

        public void Unsubscribe<T>(MessageHandler<T> handler) where T : IMessage
        {
            // Populate events if they aren't initialized
            Delegate d;
            _globalSubscribers.TryGetValue(typeof(T), out d);
            // Removing the last handler leaves a null entry, which Dispatch skips rather than
            // invoking.
            _globalSubscribers[typeof(T)] = Delegate.Remove(d, handler);
        }

        public void UnsubscribeAll()
        {
            _localSubscribers.Clear();
            _globalSubscribers.Clear();
        }

        public Boolean Dispatch(IClient client, Int32 correlationId, IMessage message, int statusCode)
        {
	        var handled = false;

			ISubscriber subscriber;
            // One-off reply handlers are keyed by correlation id and removed only once they
            // actually accept the message.
            if (_localSubscribers.TryGetValue(correlationId, out subscriber))
            {
                handled = subscriber.Invoke(client, message, (ResponseStatusCode)statusCode);
                if (handled)
                {
                    _localSubscribers.Remove(correlationId);
                }
            }
            // Standing subscribers are matched on the exact runtime type, so subclasses don't
            // reach base-type handlers.
            if(message != null)
            {
                Delegate subscribers;
                if (_globalSubscribers.TryGetValue(message.GetType(), out subscribers))
                {
                    if (subscribers != null)
                    {
                        // DynamicInvoke calls every combined handler in order; an exception in one
                        // stops the rest and propagates.
                        subscribers.DynamicInvoke(new object[] { client, message, (ResponseStatusCode)statusCode });
                        handled = true;
                    }
                }
            }
			return handled;
        }
    }
}
