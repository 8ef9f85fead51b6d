/*
 * Unity component that wraps the MATSDK binding for session, user and event measurement. Init must
 * run first. It registers the ad id and conversion key, sets the package name, and takes debug
 * mode from the app's debug flag. It also turns on automatic purchase measurement and measures a
 * first session. Later calls attach the user name and device identifiers and send named or
 * item-bearing events. A fresh session is measured on resume.
 */
using Minonix.Client.Core;
using Minonix.Client.Core.Domain;
using MATSDK;
using UnityEngine;

namespace Minonix.Client.Statistics
{
    public class MatStatisticService : MonoBehaviour
    {
        public MatStatisticService()
        {
        }

        public void Init(string adId, string conversionKey, string packageName)
        {
            MATBinding.Init(adId, conversionKey);
            MATBinding.SetPackageName(packageName);
            MATBinding.SetDebugMode(App.Instance.IsDebug);
            MATBinding.AutomateIapEventMeasurement(true);
            // Measures the launch session; resumes are handled in OnApplicationPause.
            MATBinding.MeasureSession();
        }

        public void Login()
        {
            MATBinding.SetUserName(App.Instance.UserInfo.Name.Value);
        }

        public void SetPlatformData(IUserData userData)
        {
            MATBinding.SetAndroidId(userData.CharacterId.ToString());
            MATBinding.SetDeviceId(userData.DeviceData.DeviceId);
            MATBinding.SetGoogleAdvertisingId(userData.DeviceData.DeviceId, true);
        }

        public void TrackEvent(string eventName, int eventToken)
        {
            MATBinding.MeasureEvent(new MATEvent(eventToken) { name = eventName });
        }

        public void AddToCart()
        {
            MATItem item = new MATItem("name")
                           {
                               attribute1 = "DS1",
                               quantity = 20,
                               revenue = 10.0,
                               unitPrice = 9.0
                           };

            MATBinding.MeasureEvent(new MATEvent("add_to_cart") { eventItems = new[] { item } });
        }

        public void OnApplicationPause(bool pauseStatus)
        {
            // Unity passes false on resume, so only resuming counts as a new session, and nothing
            // is measured in the editor.
            if (!pauseStatus)
            {
                if (!Application.isEditor && MATAndroid.Instance != null)
                {
                    MATAndroid.Instance.MeasureSession();
                }
            }
        }
    }
}
