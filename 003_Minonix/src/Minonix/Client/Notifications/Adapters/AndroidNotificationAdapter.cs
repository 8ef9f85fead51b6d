/*
 * Schedules, cancels and clears local notifications on Android by calling static methods of a Java
 * notification service through Unity's Java bridge. Each method fetches the current Unity activity
 * and passes it along with either the notification id or a Java notification object. Every Java
 * handle it creates is disposed before the method returns. Times are sent as milliseconds.
 */
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Notifications.Adapters
{
	public sealed class AndroidNotificationAdapter : INotificationAdapter
	{
		/// <summary>
		/// These Java class names are resolved at call time. If a name changes on the Java side,
		/// every method here fails when it runs.
		/// </summary>
		private const string UnityPlayerClassName = "com.unity3d.player.UnityPlayer";
		private const string NotifServiceClassName = "com.braredex.kyiv.localnotifications.LocalNotificationService";
		private const string NotifClassName = "com.braredex.kyiv.localnotifications.LocalNotification";

		public AndroidNotificationAdapter()
		{
			LogService.Log(this, LogType.Notification, "Create android notification adapter");
		}

		public void SendNotification(INotificationMessage notification)
		{
			// Each service call gets the current Unity activity as its first argument, so every
			// method starts by reading UnityPlayer.currentActivity.
			var unityClass = new AndroidJavaClass(UnityPlayerClassName);
			var unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");

			var notifServiceClass = new AndroidJavaClass(NotifServiceClassName);

			// Fields are set by name on the Java object, and the message body goes into the field
			// named Text.
			var javaNotification = new AndroidJavaObject(NotifClassName);
			javaNotification.Set("Id", notification.Id);
			javaNotification.Set("Title", notification.Title);
			javaNotification.Set("Text", notification.Message);
			// Only notifications with a repeat interval get IsRepeatable and an interval. For
			// example, a one-hour interval is sent as 3,600,000 ms.
			if (notification.RepeatInterval != RepeatInterval.None)
			{
				javaNotification.Set("IsRepeatable", true);
				javaNotification.Set("RepeatInterval", (long) (notification.RepeatInterval.ToTimeSpan().TotalSeconds*1000));
			}

			// The delay is cut down to whole milliseconds; a 3-hour delay is sent as 10,800,000.
			notifServiceClass.CallStatic("scheduleNotification", unityActivity, javaNotification, (long)(notification.DelayTime.TotalSeconds * 1000)); //In milliseconds

			// Handles are released in the reverse order of creation, which frees their Java
			// references.
			javaNotification.Dispose();
			notifServiceClass.Dispose();
			unityActivity.Dispose();
			unityClass.Dispose();
		}

		public void CancelNotification(INotificationMessage notification)
		{

			var unityClass = new AndroidJavaClass(UnityPlayerClassName);
			var unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");

			var notifServiceClass = new AndroidJavaClass(NotifServiceClassName);

			// Cancels the pending schedule for this id, while ClearNotification below calls the
			// separate cancelNotification method.
			notifServiceClass.CallStatic("cancelScheduledNotification", unityActivity, notification.Id);

			notifServiceClass.Dispose();
			unityActivity.Dispose();
			unityClass.Dispose();
		}

		public bool CancelAllNotification()
		{
			// Makes no Java call and always returns false.
			return false;
		}

		public void ClearNotification(INotificationMessage notification)
		{
			var unityClass = new AndroidJavaClass(UnityPlayerClassName);
			var unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");

			var notifServiceClass = new AndroidJavaClass(NotifServiceClassName);

			notifServiceClass.CallStatic("cancelNotification", unityActivity, notification.Id);

			notifServiceClass.Dispose();
			unityActivity.Dispose();
			unityClass.Dispose();
		}

		public void ClearAllNotification()
		{
			var unityClass = new AndroidJavaClass(UnityPlayerClassName);
			var unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");

			var notifServiceClass = new AndroidJavaClass(NotifServiceClassName);

			// Only the activity is passed, so this call is not tied to any single id.
			notifServiceClass.CallStatic("cancelAllNotifications", unityActivity);

			notifServiceClass.Dispose();
			unityActivity.Dispose();
			unityClass.Dispose();
		}
	}
}
