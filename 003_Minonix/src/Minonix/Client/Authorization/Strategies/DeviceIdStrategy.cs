/*
 * Base for device-id strategies that caches the id in PlayerPrefs under "DeviceId". A stored
 * non-empty value is returned at once; otherwise the subclass's OnGetDeviceId is asked, and its
 * answer is saved before being passed on, so a subclass is reached only until one id has been
 * stored.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Authorization.Strategies
{
    public abstract class DeviceIdStrategy : IDeviceIdStrategy
    {
        private const string DeviceIdKey = "DeviceId";

        public void GetDeviceId(Action<string> callback)
        {
            string deviceId = GetFromPlayerPrefs();
            if (string.IsNullOrEmpty(deviceId))
            {
                OnGetDeviceId(id =>
                {
                    // Saving before invoking the caller keeps the id even if the callback throws.
                    SaveToPlayerPrefs(id);
                    callback.Invoke(id);
                });
            }
            else
            {
                callback.Invoke(deviceId);
            }
        }

        protected DeviceIdStrategy()
        { }

        protected abstract void OnGetDeviceId(Action<string> callback);

        private static string GetFromPlayerPrefs()
        {
            return PlayerPrefs.GetString(DeviceIdKey, null);
        }

        private static void SaveToPlayerPrefs(string deviceId)
        {
            PlayerPrefs.SetString(DeviceIdKey, deviceId);
            PlayerPrefs.Save();
        }
    }
}
