/*
 * Registry of typed network message handlers: add or remove handlers per message type, or remove
 * them all.
 */
using Motor.Protocol.Messages;

namespace Network.Publisher {
    public interface INetworkPublisher {
        void Subscribe<T>( NetworkPublisherHandler<T> handler ) where T : IMessage;

        void Unsubscribe<T>( NetworkPublisherHandler<T> handler ) where T : IMessage;

        void UnsubscribeAll();
    }
}
