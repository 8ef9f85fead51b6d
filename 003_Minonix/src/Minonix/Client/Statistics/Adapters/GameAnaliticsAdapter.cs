using GameAnalyticsSDK;
using Minonix.Client.Statistics.Events;
using Minonix.Utils.Logger;
using Minonix.Core.Logger;

namespace Minonix.Client.Statistics.Adapters
{
    /// <summary>
    /// Sends events to GameAnalytics: plain events as design events named after their type,
    /// business events with their price and item, errors with their severity.
    /// </summary>
    public sealed class GameAnaliticsAdapter : IStatisticAdapter
    {
        public void Initialize()
        {
            LogService.Log(this, LogType.Statistics, "Initialize game analytics adapter.");
            GameAnalytics.Initialize();
        }

        public void SendEvent(IStatisticEvent statisticEvent)
        {
            GameAnalytics.NewDesignEvent(statisticEvent.Type.ToString());
        }

        public void SendBusinessEvent(IBusinessEvent businessEvent)
        {
            GameAnalytics.NewBusinessEvent(businessEvent.Currency, businessEvent.Amount, businessEvent.ItemType,
                businessEvent.ItemId, businessEvent.CardType);
        }

        public void SendErrorEvent(IErrorEvent errorEvent)
        {
            GameAnalytics.NewErrorEvent((GAErrorSeverity)errorEvent.ErrorLevel, errorEvent.Type.ToString());
        }
    }
}
