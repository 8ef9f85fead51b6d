using Motor.Protocol.Messages;
using strange.extensions.signal.impl;

namespace Minonix.Client.Common
{
    /// <summary>
    /// Dispatched with each user notification the server pushes.
    /// </summary>
    public sealed class UserNotificatedSignal : Signal<UserNotificationResponse> { }
}
