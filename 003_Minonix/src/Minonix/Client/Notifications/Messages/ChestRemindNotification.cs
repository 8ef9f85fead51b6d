/*
 * Chest reminder whose text comes from the PushChestReminder localization key. It sets no delay
 * itself; the caller passes the chest's time to open when scheduling.
 */
using System;
using Minonix.Client.SmartLocalizationHelpers;

namespace Minonix.Client.Notifications.Messages
{
    public sealed class ChestRemindNotification : NotificationMessage
    {
        public ChestRemindNotification(int id)
            : base(id)
        {
        }

        public override String Message
        {
            get
            {
				return LocalizedTextKey.PushChestReminder.GetTextValueOrKeyname();
            }
        }
    }
}
