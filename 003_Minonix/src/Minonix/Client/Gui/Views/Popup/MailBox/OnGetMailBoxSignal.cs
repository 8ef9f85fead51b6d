using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.Popup.MailBox
{
    /// <summary>
    /// Dispatched with no payload once the mailbox contents are in the model.
    /// </summary>
    public class OnGetMailBoxSignal : Signal
    {
    }
}
