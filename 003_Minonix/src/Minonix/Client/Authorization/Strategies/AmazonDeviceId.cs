/*
 * Produces a device id on Amazon builds by trying sources in order: the secure setting
 * "advertising_id", then GetAndroidId, then GetMacAddress passed through GetMd5Hash, and finally a
 * new lowercase GUID. A source is used only when its value is non-empty, and a warning is logged
 * when either of the first two fails. The callback is called exactly once, synchronously.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Authorization.Strategies
{
    public sealed class AmazonDeviceId : AndroidDeviceId
    {
        public AmazonDeviceId()
            : base()
        { }

        protected override void OnGetDeviceId(Action<string> callback)
        {
            string id = GetAmazonId();
            if (!string.IsNullOrEmpty(id))
            {
                callback.Invoke(id);
                return;
            }

            Minonix.Utils.Logger.LogService.Warning(this, Minonix.Core.Logger.LogType.Core, "Amazon ID is null or empty.");

            id = GetAndroidId();
            if (!string.IsNullOrEmpty(id))
            {
                callback.Invoke(id);
                return;
            }

            Minonix.Utils.Logger.LogService.Warning(this, Minonix.Core.Logger.LogType.Core, "Android ID is null or empty.");

            id = GetMacAddress();
            if (!string.IsNullOrEmpty(id))
            {
                callback.Invoke(GetMd5Hash(id));
                return;
            }

            // A GUID is random on every call, so this id stays stable only because
            // DeviceIdStrategy saves it in PlayerPrefs.
            id = Guid.NewGuid().ToString().ToLower();
            callback.Invoke(id);
        }

        private static string GetAmazonId()
        {
            // Reads Settings.Secure through Unity's Java bridge using the current activity's
            // content resolver.
            var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            var contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
            var secureSettings = new AndroidJavaClass("android.provider.Settings$Secure");
            string androidId = secureSettings.CallStatic<string>("getString", contentResolver, "advertising_id");
            return androidId;
        }
    }
}
