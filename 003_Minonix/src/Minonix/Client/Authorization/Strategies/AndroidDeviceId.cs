using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Minonix.Client.Authorization.Strategies
{
    /// <summary>
    /// Identifier sources shared by the Android stores: the Android id, the MAC address and the
    /// hash used to hide the MAC address.
    /// </summary>
    public abstract class AndroidDeviceId : DeviceIdStrategy
    {
        /// <summary>
        /// Reads the "android_id" secure setting through the Android JNI bridge.
        /// </summary>
        protected static string GetAndroidId()
        {
            var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            var contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
            var secureSettings = new AndroidJavaClass("android.provider.Settings$Secure");
            return secureSettings.CallStatic<string>("getString", contentResolver, "android_id");
        }

        /// <summary>
        /// MAC address of the first interface that has one, or null.
        /// </summary>
        protected static string GetMacAddress()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Select(nic => nic.GetPhysicalAddress().ToString())
                .FirstOrDefault(mac => !string.IsNullOrEmpty(mac));
        }

        /// <summary>
        /// Lowercase hex MD5 of the UTF-8 text.
        /// </summary>
        protected static string GetMd5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                var builder = new StringBuilder();
                foreach (var b in hash)
                {
                    builder.Append(b.ToString("x2"));
                }
                return builder.ToString();
            }
        }
    }
}
