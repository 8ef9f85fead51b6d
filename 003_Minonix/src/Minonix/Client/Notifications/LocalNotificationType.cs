/*
 * Six local notification kinds: first return, three reminders, energy refilled, daily reward.
 */
namespace Minonix.Client.Notifications
{
	internal enum LocalNotificationType
	{
		FirstReturn,
		Reminder3,
		Reminder7,
		Reminder14,
		EnergyRefilled,
		DailyReward
	}
}
