// Stand-in for the OneSignal push SDK, written from the program's calls: push records nothing and
// hands out no ids.
using System.Collections.Generic;

public class OSNotificationOpenedResult
{
}

public class OneSignal
{
	public enum OSInFocusDisplayOption
	{
		None,
		InAppAlert,
		Notification
	}

	public delegate void IdsAvailableCallback(string playerID, string pushToken);

	public delegate void NotificationOpened(OSNotificationOpenedResult result);

	public class UnityBuilder
	{
		public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption display) { return this; }
		public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate) { return this; }
		public void EndInit() { }
	}

	public static UnityBuilder StartInit(string appID) { return new UnityBuilder(); }
	public static void EnableSound(bool enable) { }
	public static void EnableVibrate(bool enable) { }
	public static void IdsAvailable(IdsAvailableCallback inIdsAvailableDelegate) { }
	public static void SendTag(string key, string value) { }
	public static void SendTags(IDictionary<string, string> tags) { }
}
