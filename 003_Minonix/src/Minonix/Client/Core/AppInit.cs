/*
 * Runs at startup, before any App or scene state. It takes the statistics signal from the GUI
 * context's injection binder and reports that the logo view opened. It then sets frame pacing and
 * background behaviour, and initializes push notifications and the connection manager.
 */
using Minonix.Client.Common;
using Minonix.Client.Core.Services.OnlineAction;
using Minonix.Client.Gui;
using Minonix.Client.Localization;
using Minonix.Client.Network;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using UnityEngine;
using Minonix.Client.Scene;
using Minonix.Client.Notifications.OneSignalNotification;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using strange.framework.api;

namespace Minonix.Client.Core
{
    /// <summary>
    ///     Game entry point.
    ///     Runs everything that doesn't depend on the App or Scene.
    ///     Keep it short and sweet!
    /// </summary>
    public class AppInit : MonoBehaviour
    {
        //<summary>
        // App-level initialization.
        //</summary>
        void Start()
        {
            GuiBootstrap root = GuiBootstrap.Instance;
            ICrossContextInjectionBinder injectionBinder = root.GuiContext.injectionBinder;
            SendStatisticEventSignal sendStatisticSignal = injectionBinder.GetInstance<SendStatisticEventSignal>();
            sendStatisticSignal.Dispatch(StatisticsEventType.ViewOpenLogo);

            // With vSync off, Unity applies targetFrameRate, capping frames at 30; the app is also
            // set not to keep running in the background.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 30;
            Application.runInBackground = false;

            OneSignalNotificationManager.Instance.Init(true);
            ConnectionManager.Instance.Initialize();
        }
    }
}
