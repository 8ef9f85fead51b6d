/*
 * Names tags for OneSignal notifications. Members take implicit values from zero in declared
 * order, and C# allows the trailing comma after LastLevel.
 */
namespace Minonix.Client.Notifications.OneSignalNotification
{
    public enum OneSignalTag
    {
        AppId,
        Id,
        DeviceType,
        DeviceIdentifier,
        DeviceLanguage,
        SessionCount,
        LastActive,
        DeviceOs,
        Timezone,
        AdvertisementId,
        BadgeCount,
        AppVersion,
        FirstEnterTimeDate,
        AmountSpent,
        CustomTags,
        Duration,
        InvalidIdentifier,
        FirstName,
        LastPaymentDate,
        LastLevel,
    }
}
