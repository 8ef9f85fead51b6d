using strange.extensions.signal.impl;

namespace Minonix.Client.Common
{
    /// <summary>
    /// Dispatched once App.InitUser has applied the profile.
    /// </summary>
    public sealed class OnUserInitSignal : Signal { }
}
