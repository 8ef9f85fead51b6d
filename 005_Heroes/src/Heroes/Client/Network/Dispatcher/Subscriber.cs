using Minonix.Network;

namespace Heroes.Client.Network.Dispatcher
{
    using System;
    using Indigo.Network.Shared;

    /// <summary>
    /// Handles one reply; Event is read from a fresh T at construction to filter mismatched
    /// messages.
    /// </summary>
    public struct Subscriber<T> : ISubscriber where T : IMessage, new()
    {
        private readonly MessageHandler<T> _handler;
        private readonly int _event;

        public Subscriber(MessageHandler<T> handler)
        {
            _handler = handler;
            _event = new T().Event;
        }

        public Boolean Invoke(IClient client, IMessage message, ResponseStatusCode code)
        {
            // A null message still reaches the handler, so error replies without a body get
            // delivered.
            if (_handler == null || (message != null && message.Event != _event)) return false;
            _handler(client, (T)message, code);
            return true;
        }
    }
}
