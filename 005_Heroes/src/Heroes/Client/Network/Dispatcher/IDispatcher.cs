namespace Heroes.Client.Network.Dispatcher
{
    using System;
    using Minonix.Network;
    using Indigo.Network.Shared;

    /// <summary>
    /// Routes messages to per-request handlers by correlation id and to standing handlers by type.
    /// </summary>
    public interface IDispatcher
    {
        void Subscribe<T>(Int32 correlationId, MessageHandler<T> handler) where T : IMessage, new();
        void Subscribe<T>(MessageHandler<T> handler) where T : IMessage;
        void Unsubscribe<T>(MessageHandler<T> handler) where T : IMessage;
        void UnsubscribeAll();
        Boolean Dispatch(IClient client, Int32 correlationId, IMessage message, int statusCode);
    }
}
