/*
 * Energy reminder that uses the same PushEnergy text as EnergyRefilledNotification. Because it is
 * a separate type, it can be scheduled a day later alongside the first one.
 */
using System;
using Minonix.Client.SmartLocalizationHelpers;

namespace Minonix.Client.Notifications.Messages
{
    public sealed class DayEnergyRefilledNotification : NotificationMessage
    {
        public DayEnergyRefilledNotification(int id) : base(id)
        {
        }

        public override String Message
        {
            get
            {
                return LocalizedTextKey.PushEnergy.GetTextValueOrKeyname();
            }
        }
    }
}
