/*
 * Serves platforms without a dedicated strategy, passing Unity's SystemInfo.deviceUniqueIdentifier
 * unchanged and synchronously to the callback, which DeviceIdStrategy then caches.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Authorization.Strategies
{
    public sealed class StandaloneDeviceId : DeviceIdStrategy
    {
        public StandaloneDeviceId()
            : base()
        { }

        protected override void OnGetDeviceId(Action<string> callback)
        {
            string id = SystemInfo.deviceUniqueIdentifier;
            callback?.Invoke(id);
        }
    }
}
