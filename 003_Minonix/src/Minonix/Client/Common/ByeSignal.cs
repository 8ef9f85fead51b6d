using Motor.Protocol.Messages;
using strange.extensions.signal.impl;

namespace Minonix.Client.Common
{
    /// <summary>
    /// Dispatched with the server's Bye before the session closes.
    /// </summary>
    public sealed class ByeSignal : Signal<Bye> { }
}
