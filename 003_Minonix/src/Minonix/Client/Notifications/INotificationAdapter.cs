/*
 * Adapter contract that sends, cancels and clears notifications, either one message or all of
 * them. Only cancel-all returns a bool result.
 */
namespace Minonix.Client.Notifications
{
    public interface INotificationAdapter
    {
        void SendNotification(INotificationMessage notification);

        void CancelNotification(INotificationMessage message);

        bool CancelAllNotification();

        void ClearNotification(INotificationMessage message);

        void ClearAllNotification();
    }
}
