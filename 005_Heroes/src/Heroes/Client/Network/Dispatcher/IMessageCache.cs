using System;

namespace Heroes.Client.Network.Dispatcher
{
	/// <summary>
	/// Lookup from numeric event id to registered message type.
	/// </summary>
	interface IMessageCache
	{
        void Register<TMessage>() where TMessage : Indigo.Network.Shared.IMessage, new();
        Type GetTypeFor(int @event);
    }
}
