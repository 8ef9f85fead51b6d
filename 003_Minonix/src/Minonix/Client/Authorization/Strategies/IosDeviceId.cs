/*
 * Gets an iOS device id from Unity's advertising-identifier request, keeping the callback in a
 * field until the answer arrives. A non-empty id that is not made only of '0' and '-' is used as
 * is. Anything else logs the error and falls back to a new lowercase GUID.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Authorization.Strategies
{
    public sealed class IosDeviceId : DeviceIdStrategy
    {
        private Action<string> _callback;

        public IosDeviceId()
            : base()
        { }

        protected override void OnGetDeviceId(Action<string> callback)
        {
            _callback = callback;
            if (!Application.RequestAdvertisingIdentifierAsync(OnRequestAdvertisingIdentifierAsync))
            {
                // Passing null sends unsupported devices straight to the GUID fallback.
                OnRequestAdvertisingIdentifierAsync(null, false, "Advertising Identifier request is not supported.");
            }
        }

        private void OnRequestAdvertisingIdentifierAsync(string id, bool trackingEnabled, string errorMsg)
        {
            if (!string.IsNullOrEmpty(id) && id.Trim('0', '-').Length > 0)
            {
                _callback.Invoke(id);
                return;
            }

            Minonix.Utils.Logger.LogService.Warning(this, Minonix.Core.Logger.LogType.Core, "Error getting Advertising Identifier: {0}", errorMsg);

            id = Guid.NewGuid().ToString().ToLower();
            _callback.Invoke(id);
        }
    }
}
