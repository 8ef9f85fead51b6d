/*
 * Starts the authorization flow by clearing Unity's cache when a one-shot "CleanCache" flag is
 * set, then picking a device-id strategy for the build's platform. When the strategy answers, the
 * id is logged, written into the app's user data, and only then does the machine move to
 * Authenticate.
 */
using System.Collections.Generic;
using Com.Client.Common.Build;
using Minonix.Client.Authorization.Strategies;
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui;
using Minonix.Client.Notifications;
using Minonix.Utils.Logger;
using UnityEngine;

namespace Minonix.Client.Authorization.States
{
    public class InitializationState : Core.StateMachine.State<AuthStateCommand>
    {
        /// <summary>
        /// Keys are platforms from BuildInfo; a platform missing from this map makes the indexer
        /// below throw KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<PlatformType, IDeviceIdStrategy> _deviceIdStrategies;

        public InitializationState()
            : base()
        {
            _deviceIdStrategies = new Dictionary<PlatformType, IDeviceIdStrategy>
            {
                {PlatformType.Amazon, new AmazonDeviceId()},
                {PlatformType.iOS, new IosDeviceId()},
                {PlatformType.Android, new GoogleDeviceId()},
                {PlatformType.Unknown, new StandaloneDeviceId()}
            };
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The flag defaults to 0, so only an explicit 1 triggers the clean.
            if (PlayerPrefs.GetInt("CleanCache", 0) == 1)
            {
                Caching.CleanCache();
            }

            // The key is deleted whatever its value, so one set flag causes at most one clean.
            PlayerPrefs.DeleteKey("CleanCache");
            PlayerPrefs.Save();

            LocalNotificationsScheduler notificationsScheduler = MonoSingleton<LocalNotificationsScheduler>.Instance;
            SupersonicEvents supersonicEvents = MonoSingleton<SupersonicEvents>.Instance;

            PlatformType platformType = BuildInfo.Load().Platform;
            // The transition sits inside the callback, so this state waits until the strategy
            // replies, which may be immediate or later.
            _deviceIdStrategies[platformType].GetDeviceId(id =>
            {
                LogService.Log(this, Minonix.Core.Logger.LogType.Authentication, "Device id: {0}", id);

                var app = GuiBootstrap.Instance.GuiContext.injectionBinder.GetInstance<IApp>();
                app.UserData.DeviceData.DeviceId = id;

                StateMachine.Transition(AuthStateCommand.Authenticate);
            });
        }
    }
}
