/*
 * Reminder shown three days after scheduling, using the PushReminder localization key for its
 * text.
 */
using System;
using Minonix.Client.SmartLocalizationHelpers;

namespace Minonix.Client.Notifications.Messages
{
	public sealed class ThirdDayRemindNotification : NotificationMessage
	{
		public ThirdDayRemindNotification(int id) : base(id)
		{
			DelayTime = new TimeSpan(3, 0, 0, 0); // 3 Days
		}

		public override String Message
		{
			get{ return LocalizedTextKey.PushReminder.GetTextValueOrKeyname();}
		}
	}
}
