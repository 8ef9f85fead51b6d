using strange.extensions.signal.impl;

namespace Minonix.Client.Common
{
    /// <summary>
    /// Dispatched when the last tutorial has been completed.
    /// </summary>
    public sealed class TutorialCompletedSignal : Signal { }
}
