/*
 * Reminder with the PushWorldBossDefeated text. The caller schedules it for the time the active
 * boss dies.
 */
using Minonix.Client.SmartLocalizationHelpers;
using SmartLocalization;

namespace Notifications.Messages
{
	public sealed class WorldBossDefeatNotification : Minonix.Client.Notifications.NotificationMessage
	{
		public WorldBossDefeatNotification(int id) : base(id)
		{
			
		}

		public override string Message
		{
			get
			{
				return LanguageManager.Instance.GetTextValueOrKeyname("PushWorldBossDefeated");
			}
		}
	}
}
