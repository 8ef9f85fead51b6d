using Minonix.Network;

namespace Heroes.Client.Network.Dispatcher
{
	using Indigo.Network.Shared;

    /// <summary>
    /// Contravariant, so a handler for a base message type can stand in for a derived one.
    /// </summary>
    public delegate void MessageHandler<in TMessage>(IClient sender, TMessage message, ResponseStatusCode code) where TMessage : IMessage;
}
