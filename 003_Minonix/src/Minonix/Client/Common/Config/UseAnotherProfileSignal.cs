using Minonix.Client.Gui.Views.Popup.Facebook;
using strange.extensions.signal.impl;

namespace Minonix.Client.Common.Config
{
    /// <summary>
    /// Asks to switch to the profile linked to the Facebook account.
    /// </summary>
    public sealed class UseAnotherProfileSignal : Signal<FacebookOverrideData> { }
}
