/*
 * Daily reward reminder with localized text. Calling Clear points its delay at 11:00 local time on
 * the next day.
 */
using System;
using Minonix.Client.SmartLocalizationHelpers;

namespace Minonix.Client.Notifications.Messages
{
	public sealed class DailyRewardNotification : NotificationMessage
	{
		public DailyRewardNotification(int id) : base(id)
		{
		}

		public override String Message
		{
			get { return LocalizedTextKey.PushDaily.GetTextValueOrKeyname(); }
		}

		public override void Clear()
		{
			DateTime now = DateTime.Now;
			// Adds 24 hours to 11:00 today, then measures from now. At 09:30 the delay becomes
			// 25.5 hours, and at 14:00 it becomes 21 hours.
			DateTime time = new DateTime(now.Year, now.Month, now.Day, 11, 0, 0);
			time = time.AddHours(24);
			DelayTime = time.Subtract(now);
		}
	}
}
