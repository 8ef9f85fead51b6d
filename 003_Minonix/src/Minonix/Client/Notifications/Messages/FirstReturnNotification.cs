/*
 * Return reminder that fires three hours after it is scheduled.
 */
using System;
using Minonix.Client.SmartLocalizationHelpers;

namespace Minonix.Client.Notifications.Messages
{
	public sealed class FirstReturnNotification : NotificationMessage
	{
		public FirstReturnNotification(int id) : base(id)
		{
			DelayTime = new TimeSpan(3, 0, 0); // 3 Hour
		}

		public override String Message
		{
			get
			{
				// If the localized value is null, a built-in English sentence is shown instead.
				return LocalizedTextKey.PushFirstReturn.GetTextValue()
					?? "Your Guardians are fully recovered and ready to fight! Come back and defeat your enemies!";
			}
		}
	}
}
