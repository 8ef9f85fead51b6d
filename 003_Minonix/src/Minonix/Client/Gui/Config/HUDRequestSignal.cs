/*
 * Parameterless StrangeIoC signal; listeners receive no arguments when it is dispatched.
 */
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Config
{
    public class HUDRequestSignal : Signal
    {
        public HUDRequestSignal()
        {
        }
    }
}
