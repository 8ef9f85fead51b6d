/*
 * Reminder with the PushWorldBossSpawned text. The caller schedules it for the boss respawn time.
 */
using Minonix.Client.SmartLocalizationHelpers;
using SmartLocalization;

namespace Notifications.Messages
{
	public sealed class WorldBossSpawnNotification : Minonix.Client.Notifications.NotificationMessage
	{
		public WorldBossSpawnNotification(int id) : base(id)
		{

		}

		public override string Message
		{
			get
			{
				return LanguageManager.Instance.GetTextValueOrKeyname("PushWorldBossSpawned");
			}
		}
	}
}
