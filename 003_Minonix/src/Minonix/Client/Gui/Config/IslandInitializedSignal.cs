/*
 * StrangeIoC signal carrying an int, bound in GuiContext as a shared singleton.
 */
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Config
{
    public class IslandInitializedSignal : Signal<int>
    {
        public IslandInitializedSignal()
        {
        }
    }
}
