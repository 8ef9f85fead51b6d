using strange.extensions.signal.impl;

namespace Minonix.Client.Common
{
    /// <summary>
    /// Dispatched when new mail is waiting.
    /// </summary>
    public sealed class NewMailSignal : Signal { }
}
