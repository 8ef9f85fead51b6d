/*
 * Notification with fixed text and the fixed id 10000.
 */
namespace Minonix.Client.Notifications.Messages
{
    public sealed class TestNotificationMessage : NotificationMessage
    {
        public TestNotificationMessage() : base(10000)
        {
            Message = "Test notification";

        }
    }
}
