using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.Popup.MailBox
{
    /// <summary>
    /// Dispatched with no payload to request the mailbox contents.
    /// </summary>
    public class GetMailBoxSignal : Signal
    {
    }
}
