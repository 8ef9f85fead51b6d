/*
 * StrangeIoC signal carrying a string, bound in GuiContext as one shared instance.
 */
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Config
{
    public class TitleResponseSignal : Signal<string>
    {
        public TitleResponseSignal()
        {
        }
    }
}
