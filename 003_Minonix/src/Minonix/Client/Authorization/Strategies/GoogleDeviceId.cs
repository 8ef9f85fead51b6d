/*
 * Gets a device id on Google Android builds, first from Unity's asynchronous
 * advertising-identifier request, then falling back to GetAndroidId, then a GetMd5Hash of
 * GetMacAddress, and last to a new lowercase GUID. The callback is kept in a field because the
 * answer may arrive later. When the request is not supported, the handler is called directly with
 * a null id, so the fallbacks run synchronously.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Authorization.Strategies
{
    public sealed class GoogleDeviceId : AndroidDeviceId
    {
        /// <summary>
        /// Holds only the latest caller; a second request made before the first answers replaces
        /// it.
        /// </summary>
        private Action<string> _callback;

        public GoogleDeviceId()
            : base()
        { }

        protected override void OnGetDeviceId(Action<string> callback)
        {
            _callback = callback;
            if (!Application.RequestAdvertisingIdentifierAsync(OnRequestAdvertisingIdentifierAsync))
            {
                OnRequestAdvertisingIdentifierAsync(null, false, "Advertising Identifier request is not supported.");
            }
        }

        private void OnRequestAdvertisingIdentifierAsync(string id, bool trackingEnabled, string errorMsg)
        {
            // An empty or all-zero id is treated as a failure, whatever the tracking flag says.
            if (!string.IsNullOrEmpty(id) && id.Trim('0', '-').Length > 0)
            {
                _callback.Invoke(id);
                return;
            }

            // errorMsg may be empty when the id was rejected only for being zeros.
            Minonix.Utils.Logger.LogService.Warning(this, Minonix.Core.Logger.LogType.Core, "Error getting Advertising Identifier: {0}", errorMsg);

            id = GetAndroidId();
            if (!string.IsNullOrEmpty(id))
            {
                _callback.Invoke(id);
                return;
            }

            Minonix.Utils.Logger.LogService.Warning(this, Minonix.Core.Logger.LogType.Core, "Android ID is null or empty.");

            id = GetMacAddress();
            if (!string.IsNullOrEmpty(id))
            {
                _callback.Invoke(GetMd5Hash(id));
                return;
            }

            id = Guid.NewGuid().ToString().ToLower();
            _callback.Invoke(id);
        }
    }
}
