/*
 * Army-ready reminder whose text is looked up under the ArmyReadyForFightNotification key. Its
 * delay is worked out by the caller from the boss attack time and the daily refresh offset.
 */
using Minonix.Client.SmartLocalizationHelpers;
using SmartLocalization;

namespace Notifications.Messages
{
    public sealed class ArmyReadyForFightNotification : Minonix.Client.Notifications.NotificationMessage
    {
        public ArmyReadyForFightNotification(int id) : base(id)
        {

        }

        public override string Message
        {
            get
            {
                return LanguageManager.Instance.GetTextValueOrKeyname("ArmyReadyForFightNotification");
            }
        }
    }
}
