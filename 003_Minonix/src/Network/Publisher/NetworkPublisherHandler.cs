/*
 * Handler for one message; it is contravariant in T, so a handler for a base message type fits a
 * derived one.
 */
using Motor.Protocol.Messages;

namespace Network.Publisher
{
    public delegate void NetworkPublisherHandler<in T>(T message) where T : IMessage;
}
