/*
 * Keeps one multicast delegate per message type and invokes it when a message of that exact
 * runtime type is published. Subscribing combines handlers into the type's delegate, and
 * unsubscribing removes them.
 */
using System;
using System.Collections.Generic;
using Motor.Protocol.Messages;

namespace Network.Publisher
{
    public abstract class NetworkPublisher : INetworkPublisher
    {
        /// <summary>
        /// Keyed by message type; each value is a combined delegate of the
        /// NetworkPublisherHandler&lt;T&gt; for that key.
        /// </summary>
        private readonly IDictionary<Type, Delegate> _subscribers;

        protected NetworkPublisher()
        {
            _subscribers = new Dictionary<Type, Delegate>();
        }

        public void Subscribe<T>(NetworkPublisherHandler<T> handler) where T : IMessage
        {
            Delegate @delegate;
            _subscribers.TryGetValue(typeof(T), out @delegate);
            // With no entry, @delegate is null and Combine returns just the handler; subscribing
            // the same handler twice makes it run twice per publish.
            _subscribers[typeof(T)] = Delegate.Combine(@delegate, handler);
        }

        public void Unsubscribe<T>(NetworkPublisherHandler<T> handler) where T : IMessage
        {
            Delegate @delegate;
            // An unknown type leaves @delegate null; Remove then yields null and the dictionary
            // Remove does nothing.
            _subscribers.TryGetValue(typeof(T), out @delegate);
            // When the last handler is removed the entry is taken out of the dictionary.
            Delegate remaining = Delegate.Remove(@delegate, handler);
            if (remaining == null)
                _subscribers.Remove(typeof(T));
            else
                _subscribers[typeof(T)] = remaining;
        }

        public void UnsubscribeAll()
        {
            _subscribers.Clear();
        }

        protected void Publish(IMessage message)
        {
            Delegate @delegate;
            // Lookup uses the exact runtime type, so a handler registered for a base type or
            // interface does not receive derived messages; DynamicInvoke passes the message as the
            // single argument.
            if (_subscribers.TryGetValue(message.GetType(), out @delegate))
                @delegate.DynamicInvoke(message);
        }
    }
}
