/*
 * Sealed strange signal type with no parameters or members of its own.
 */
using strange.extensions.signal.impl;

namespace Minonix.Client.Actions.Signals
{
    public sealed class DesignModelLoadedSignal : Signal { }
}
