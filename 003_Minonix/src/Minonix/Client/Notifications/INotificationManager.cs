/*
 * Manager contract that picks notifications by message type rather than by instance. It can send
 * now or after a delay, cancel by generic or Type argument, cancel all, and clear one type or all.
 */
using System;

namespace Minonix.Client.Notifications
{
    public interface INotificationManager
    {
        void SendNotification<T>() where T : INotificationMessage;

        void SendNotification<T>(TimeSpan delay) where T : INotificationMessage;

        void CancelNotification<T>() where T : INotificationMessage;

        void CancelNotification(Type type);

        void CancelAllNotification();

        void ClearNotification<T>() where T : INotificationMessage;

        void ClearAllNotification();
    }
}
