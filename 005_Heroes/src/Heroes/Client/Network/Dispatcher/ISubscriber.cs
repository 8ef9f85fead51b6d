using System;
using Minonix.Network;
using Indigo.Network.Shared;

namespace Heroes.Client.Network.Dispatcher
{
    /// <summary>
    /// A pending handler that reports whether it accepted the message.
    /// </summary>
    public interface ISubscriber
    {
        Boolean Invoke(IClient client, IMessage message, ResponseStatusCode code);
    }
}
