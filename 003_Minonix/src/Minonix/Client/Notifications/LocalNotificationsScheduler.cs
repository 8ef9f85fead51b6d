/*
 * Keeps local notifications in step with the app's foreground state. On start and on resume it
 * cancels and clears every notification. On pause it dispatches the signal that schedules fresh
 * ones.
 */
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui;
using Minonix.Client.Notifications.Commands;
using JetBrains.Annotations;

namespace Minonix.Client.Notifications
{
	public class LocalNotificationsScheduler : MonoSingleton<LocalNotificationsScheduler>
	{
		#region Unity

		[UsedImplicitly]
		void Start()
		{
			NotificationManager.Instance.CancelAllNotification();
			NotificationManager.Instance.ClearAllNotification();
		}

		[UsedImplicitly]
		void OnApplicationPause(bool pause)
		{
			if (pause)
			{
				// The signal is taken from the GUI context's injection binder, so the commands
				// bound there receive their injected dependencies when it dispatches.
				SendNotificationSignal signal = GuiBootstrap.Instance.GuiContext.injectionBinder.GetInstance<SendNotificationSignal>();
				signal.Dispatch();
			}
			else
			{
				NotificationManager.Instance.CancelAllNotification();
				NotificationManager.Instance.ClearAllNotification();

                // Runs only on resume, after pending and shown notifications have been removed.
                App.Instance.UpdateTimeDifference();
			}
		}

		#endregion
	}
}
