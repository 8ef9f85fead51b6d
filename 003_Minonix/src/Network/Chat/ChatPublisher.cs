/*
 * Routes ChatMessageReceived notifications from a chat MotorClient to the base NetworkPublisher's
 * Publish, logging each notification's type first. Initialize registers the handler for one
 * client, and ChatClient.OpenConnection calls it for each new connection.
 */
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Client.Network;
using Motor.Protocol.Messages;
using Network.Publisher;

namespace Network.Chat
{
    public sealed class ChatPublisher : NetworkPublisher
    {
        public void Initialize(MotorClient client)
        {
            client.Subscribe<ChatMessageReceived>(NotificationHandler);
        }

        private void NotificationHandler<T>(MotorClient sender, T message) where T : IMessage
        {
            LogService.Log(this, LogType.Notification, "Recived chat notification: {0}", typeof(T));
            Publish(message);
        }
    }
}
