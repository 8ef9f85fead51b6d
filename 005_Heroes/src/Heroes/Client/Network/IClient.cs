namespace Heroes.Client.Network
{
    using Dispatcher;
    using Indigo.Network.Shared;

    /// <summary>
    /// Client surface: send messages, optionally awaiting a typed reply, and pump received events.
    /// </summary>
    public interface IClient
    {
        void Subscribe<T>(MessageHandler<T> handler) where T : IMessage, new();
        void Unsubscribe<T>(MessageHandler<T> handler) where T : IMessage, new();
        void Send(IMessage message);
        void Send<TResponse>(IMessage message, MessageHandler<TResponse> handler) where TResponse : IMessage, new();
        void Handshake<TResponse>(IMessage message, MessageHandler<TResponse> handler) where TResponse : IMessage, new();
        /// <summary>
        /// Runs queued message handlers on the caller's thread.
        /// </summary>
        void ProcessEvents();
        void Open();
        void Close();
    }
}
