using strange.extensions.signal.impl;

namespace Minonix.Client.Common.Config
{
    /// <summary>
    /// Asks to keep this device's progress over the one linked to the Facebook account.
    /// </summary>
    public sealed class OverrideFacebookProgressSignal : Signal { }
}
