/*
 * Reminder shown seven days after scheduling and then repeated every week. It uses the same
 * PushReminder text as ThirdDayRemindNotification.
 */
using System;
using Minonix.Client.SmartLocalizationHelpers;

namespace Minonix.Client.Notifications.Messages
{
    public sealed class WeekRemindNotification : NotificationMessage
    {
        public WeekRemindNotification(int id) : base(id)
        {
            DelayTime = new TimeSpan(7, 0, 0, 0);
            // Because this interval is not None, the Android adapter marks the notification as
            // repeatable.
            RepeatInterval = RepeatInterval.Week;
        }

        public override String Message
        {
            get
            {
                return LocalizedTextKey.PushReminder.GetTextValueOrKeyname();
            }
        }
    }
}
