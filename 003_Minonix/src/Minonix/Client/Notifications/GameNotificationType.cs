/*
 * Game notification kinds: energy refilled and come back.
 */
namespace Minonix.Client.Notifications
{
	public enum GameNotificationType
	{
		EnergyRefilled,
		ComeBack
	}
}
