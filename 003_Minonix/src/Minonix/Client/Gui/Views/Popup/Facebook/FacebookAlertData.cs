/*
 * Data for the Facebook alert popup. It holds the Facebook id used for the avatar and the name
 * lookup, the level text to show, and the callback that receives the connection outcome.
 */
using System;
using Minonix.Client.Gui.Services;
using Motor.Protocol.Authentication;

namespace Minonix.Client.Gui.Views.Popup.Facebook
{
    /// <summary>
    /// Popup Data
    /// </summary>
    public sealed class FacebookAlertData : IValueObject
    {
        #region Fields

        public string Name { get; set; }
        public bool IsDebug { get; set; }

        /// <summary>
        /// FaceBook ID
        /// </summary>
        public string FacebookId { get; set; }

        /// <summary>
        /// Player level
        /// </summary>
        public string Level { get; set; }

        /// <summary>
        /// The mediator invokes this on every path without a null check; it receives a Failed
        /// status on cancel or on a connection error.
        /// </summary>
        public Action<ConnectResponse> ConnectResponce { get; set; }

        #endregion
    }
}
