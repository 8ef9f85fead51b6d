/*
 * Energy-refilled reminder with PushEnergy text. Its delay is supplied by the caller at scheduling
 * time.
 */
using System;
using Minonix.Client.SmartLocalizationHelpers;

namespace Minonix.Client.Notifications.Messages
{
	public sealed class EnergyRefilledNotification : NotificationMessage
	{
		public EnergyRefilledNotification(int id) : base(id)
		{
		}

		public override String Message
		{
			get
			{
				return LocalizedTextKey.PushEnergy.GetTextValueOrKeyname();
			}
		}
	}
}
