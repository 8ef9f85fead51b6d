/*
 * Parameterless StrangeIoC signal that GuiContext maps to ReturnTitleCommand on each dispatch.
 */
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Config
{
    public class TitleRequestSignal : Signal
    {
        public TitleRequestSignal()
        {
        }
    }
}
