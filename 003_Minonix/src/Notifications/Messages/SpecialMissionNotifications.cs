/*
 * Special-mission reminder whose text uses the PushSpecialMissionAvailable key. It sets no delay
 * of its own, so the delay comes from whoever schedules it.
 */
using Minonix.Client.SmartLocalizationHelpers;
using SmartLocalization;

namespace Notifications.Messages
{
    public sealed class SpecialMissionNotifications : Minonix.Client.Notifications.NotificationMessage
    {
        public SpecialMissionNotifications(int id) : base(id)
        {

        }

        public override string Message
        {
            get
            {
                return LanguageManager.Instance.GetTextValueOrKeyname("PushSpecialMissionAvailable");
            }
        }
    }
}
