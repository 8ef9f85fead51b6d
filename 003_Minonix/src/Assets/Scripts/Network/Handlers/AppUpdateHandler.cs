/*
 * Turns an app-update response into a notification popup. The message's contents are not read: the
 * title and body are the localized texts under two fixed keys, and they are passed to the view
 * manager as a NotificationPopup view.
 */
using Minonix.Client.Gui.Services;
using Minonix.Client.SmartLocalizationHelpers;
using Minonix.Client.Network;
using Minonix.Network.Responses;
using SmartLocalization;
using Assets.Scripts.Gui.Views.ViewManager.PopupVO;

namespace Assets.Scripts.Network.Handlers
{
    public class AppUpdateHandler : BaseHandler<AppUpdateResponse>
    {
        private const string TitleKey = "scheduledMaintenancePopup_title";
        private const string MsgKey = "scheduledMaintenancePopup_msg";

        protected override void Process(AppUpdateResponse message)
        {
            string title = LanguageManager.Instance.GetTextValueOrKeyname(TitleKey);
            string msg = LanguageManager.Instance.GetTextValueOrKeyname(MsgKey);
            ViewManager.Instance.AddView("NotificationPopup", new NotificationPopupVO(title, msg));
        }
    }
}
