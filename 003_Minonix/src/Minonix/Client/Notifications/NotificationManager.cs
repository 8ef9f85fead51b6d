/*
 * Schedules and cancels local push notifications for a fixed set of message types through an
 * Android adapter, and records when each one was sent. OnAwake builds one shared message instance
 * per type with ids 0 to 10. It also reloads the id-to-UTC-send-time table from
 * PushNotification.json under the persistent data path. Each send and each cancel updates that
 * table and rewrites the file through Save. About once a second, OnUpdate checks each tracked
 * entry against its delay plus a ten second grace and cancels it once that moment has passed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Notifications.Adapters;
using Minonix.Client.Notifications.Messages;
using Minonix.Utils.Logger;
using Newtonsoft.Json;
using Notifications.Messages;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Notifications
{
    public class NotificationManager : MonoSingleton<NotificationManager>, INotificationManager
    {
        /// <summary>
        /// Threshold, in seconds of accumulated frame time, that must be passed before OnUpdate
        /// scans the table.
        /// </summary>
        private const int UpdateTime = 1; //Через сколько обновлять каждый кадр

        /// <summary>
        /// One reused message instance per type. Lookups by generic type parameter go through this
        /// map, and OnUpdate searches its values by Id.
        /// </summary>
        private Dictionary<Type, INotificationMessage> _availableNotifications;
        private INotificationAdapter _notificationAdapter;
        private string _path;

        /// <summary>
        /// Maps a notification id to the UTC time it was handed to the adapter; this is the table
        /// written to disk.
        /// </summary>
        private Dictionary<int, DateTime> _notificationsIds;
        private float _lastUpdateTime;
        
        /// <summary>
        /// Grace period after a notification's due time before OnUpdate cancels it.
        /// </summary>
        private static readonly TimeSpan CancelNotificationSecondsOnAir = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Added to every explicit delay, so a request for one hour is scheduled at 3900 seconds.
        /// </summary>
        private static readonly TimeSpan OffsetTime = TimeSpan.FromSeconds(300);

        public void SendNotification<T>() where T : INotificationMessage
        {
            if (_notificationAdapter == null)
            {
                return;
            }

            INotificationMessage notification;
            if (!_availableNotifications.TryGetValue(typeof(T), out notification))
            {
                return;
            }

            // An id that is already tracked is cancelled first, which also removes it from the
            // table; without this the Add below would throw on a duplicate key.
            if (_notificationsIds.ContainsKey(notification.Id))
            {
                CancelNotification<T>();
            }
            
            LogService.Log(this, LogType.Notification, "Send notification: {0}", notification.ToString());
            
            // Clear is a virtual hook on the shared instance, called before the send is recorded
            // and handed to the adapter.
            notification.Clear();
            _notificationsIds.Add(notification.Id, DateTime.UtcNow);
            _notificationAdapter.SendNotification(notification);
            Save();
        }

        public void SendNotification<T>(TimeSpan delay) where T : INotificationMessage
        {
            if (_notificationAdapter == null)
            {
                return;
            }

            INotificationMessage notification;
            if (!_availableNotifications.TryGetValue(typeof(T), out notification))
            {
                return;
            }

            if (_notificationsIds.ContainsKey(notification.Id))
            {
                CancelNotification<T>();
            }

            notification.Clear();
            // Example: a 30 minute delay gives a DelayTime of 2100 seconds, and OnUpdate cancels
            // the entry no sooner than 2110 seconds after it was sent.
            notification.DelayTime = delay + OffsetTime;

            LogService.Log(this, LogType.Notification, "Send notification: {0}", notification.ToString());
            
            _notificationsIds.Add(notification.Id, DateTime.UtcNow);
            _notificationAdapter.SendNotification(notification);
            Save();
        }

        public void CancelNotification<T>() where T : INotificationMessage
        {
            CancelNotification(typeof(T));
        }

        /// <summary>
        /// Cancels by runtime type, which OnUpdate and CancelAllNotification need because they only
        /// hold Type values. Unknown types and a missing adapter are ignored. A known type is
        /// removed from the table, with no error if it was not tracked, and is cancelled on the
        /// adapter even if it was never sent.
        /// </summary>
        public void CancelNotification(Type type)
        {
            if (_notificationAdapter == null)
            {
                return;
            }

            INotificationMessage notification;
            if (!_availableNotifications.TryGetValue(type, out notification))
            {
                return;
            }
            
            LogService.Log(this, LogType.Notification, "Cancel notification: {0}", notification.ToString());
            
            _notificationsIds.Remove(notification.Id);
            _notificationAdapter.CancelNotification(notification);
            Save();
        }

        public void CancelAllNotification()
        {
            LogService.Log(this, LogType.Notification, "Cancel all notifications");
            // If the adapter reports that it cancelled everything itself, the method returns at
            // once and leaves the tracked-id table and file unchanged. Otherwise each known type
            // is cancelled in turn, which removes its id and saves after each one.
            if (_notificationAdapter.CancelAllNotification())
            {
                return;
            }

            foreach (KeyValuePair<Type, INotificationMessage> kpv in _availableNotifications)
            {
                CancelNotification(kpv.Key);
            }
        }

        /// <summary>
        /// Unlike cancelling, clearing goes only to the adapter and leaves the tracked-id table and
        /// file untouched.
        /// </summary>
        public void ClearNotification<T>() where T : INotificationMessage
        {
            INotificationMessage notification;
            if (!_availableNotifications.TryGetValue(typeof(T), out notification))
            {
                return;
            }

            LogService.Log(this, LogType.Notification, "Clear notification: {0}", notification.ToString());
            _notificationAdapter.ClearNotification(notification);
        }

        public void ClearAllNotification()
        {
            if (_notificationAdapter == null)
            {
                return;
            }
            LogService.Log(this, LogType.Notification, "Clear all notification");
            _notificationAdapter.ClearAllNotification();
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            // Ids must stay unique across entries, because the persisted table and the lookup in
            // OnUpdate key on Id alone.
            _availableNotifications = new Dictionary<Type, INotificationMessage>
            {
                { typeof(ChestRemindNotification),          new ChestRemindNotification(0) },
                { typeof(DailyRewardNotification),          new DailyRewardNotification(1) },
                { typeof(DayEnergyRefilledNotification),    new DayEnergyRefilledNotification(2) },
                { typeof(EnergyRefilledNotification),       new EnergyRefilledNotification(3) },
                { typeof(FirstReturnNotification),          new FirstReturnNotification(4) },
                { typeof(ThirdDayRemindNotification),       new ThirdDayRemindNotification(5) },
                { typeof(WeekRemindNotification),           new WeekRemindNotification(6) },
                { typeof(ArmyReadyForFightNotification),    new ArmyReadyForFightNotification(7) },
                { typeof(SpecialMissionNotifications),      new SpecialMissionNotifications(8) },
                { typeof(WorldBossSpawnNotification),       new WorldBossSpawnNotification(9) },
                { typeof(WorldBossDefeatNotification),      new WorldBossDefeatNotification(10) }
            };
            _notificationsIds = new Dictionary<int, DateTime>();
            _notificationAdapter = new AndroidNotificationAdapter();
            _lastUpdateTime = 0;

            // With no saved file, the empty table created above stays in use.
            _path = Application.persistentDataPath + "/" + "PushNotification.json";
            if (!File.Exists(_path))
            {
                return;
            }

            try
            {
                var json = File.ReadAllText(_path);
                _notificationsIds = JsonConvert.DeserializeObject<Dictionary<int, DateTime>>(json);
            }
            catch (Exception e)
            {
                LogService.Error(this, LogType.Notification, e.ToString());
            }
            finally
            {
                // If deserialization throws, the empty table assigned earlier stays in place. If
                // the file holds JSON null, the result is null and is replaced here, so later code
                // can rely on a non-null table.
                if (_notificationsIds == null)
                {
                    _notificationsIds = new Dictionary<int, DateTime>();
                }
            }
        }

        protected override void OnUpdate()
        {
            if (_notificationsIds.Count == 0)
            {
                return;
            }

            if (_availableNotifications.Count == 0)
            {
                return;
            }

            // Frame time accumulates until it passes UpdateTime; the frame that passes it runs the
            // scan and then resets the counter to zero.
            if (_lastUpdateTime <= UpdateTime)
            {
                _lastUpdateTime += Time.deltaTime;
                return;
            }
            
            // Iterates over a copy, because CancelNotification removes entries from the live
            // dictionary, and changing it would break enumeration of the original.
            var tempNotificationsIds = new Dictionary<int, DateTime>(_notificationsIds);
            foreach (var notificationInfo in tempNotificationsIds)
            {
                // Ids with no matching message are skipped and stay in the table.
                var notification = _availableNotifications.Values.FirstOrDefault(n => n.Id == notificationInfo.Key);
                if (notification == null)
                {
                    continue;
                }
                
                // Example: an entry sent at time T with a DelayTime of 3900 seconds is cancelled
                // on the first scan at or after T plus 3910 seconds.
                if (notificationInfo.Value + notification.DelayTime + CancelNotificationSecondsOnAir <= DateTime.UtcNow)
                {
                    CancelNotification(notification.GetType());
                }
            }

            _lastUpdateTime = 0;
        }

        /// <summary>
        /// Serializes the whole table and overwrites the file. IO exceptions are not caught here
        /// and reach the send or cancel caller.
        /// </summary>
        private void Save()
        {
            var json = JsonConvert.SerializeObject(_notificationsIds);
            File.WriteAllText(_path, json);
        }
    }
}
