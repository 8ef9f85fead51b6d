/*
 * StrangeIoC signal whose dispatch hands one HUDModel to each listener.
 */
using Minonix.Client.Common.Models;
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Config
{
    public class HUDUpdateSignal : Signal<HUDModel>
    {
        public HUDUpdateSignal()
        {
        }
    }
}
