using System;
using System.Collections.Generic;
using Motor.Protocol.Messages;

namespace Network.Publisher
{
    /// <summary>
    /// Holds one multicast delegate per message type and dispatches each message by its runtime
    /// type.
    /// </summary>
    public abstract class NetworkPublisher : INetworkPublisher
    {
        private readonly IDictionary<Type, Delegate> _subscribers;

        protected NetworkPublisher()
        {
            _subscribers = new Dictionary<Type, Delegate>();
        }

        public void Subscribe<T>(NetworkPublisherHandler<T> handler) where T : IMessage
        {
            Delegate @delegate;
            // When the type is missing the delegate stays null, and Delegate.Combine then returns
            // the handler alone.
            _subscribers.TryGetValue(typeof(T), out @delegate);
            _subscribers[typeof(T)] = Delegate.Combine(@delegate, handler);
        }

        public void Unsubscribe<T>(NetworkPublisherHandler<T> handler) where T : IMessage
        {
            Delegate @delegate;
            _subscribers.TryGetValue(typeof(T), out @delegate);
            // When the last handler is removed the entry stays in the dictionary with a null
            // value.
            _subscribers[typeof(T)] = Delegate.Remove(@delegate, handler);
        }

        public void UnsubscribeAll()
        {
            _subscribers.Clear();
        }

        protected void Publish(IMessage message)
        {
            Delegate @delegate;
            // A null entry left behind by Unsubscribe would throw here on DynamicInvoke.
            if (_subscribers.TryGetValue(message.GetType(), out @delegate))
                @delegate.DynamicInvoke(message);
        }
    }
}
