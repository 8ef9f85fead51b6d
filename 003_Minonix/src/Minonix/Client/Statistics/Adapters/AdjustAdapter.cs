/*
 * Forwards statistics events to an AdjustStatisticService found in the scene. The constructor
 * picks one app token and one table from event type to event token, depending on the platform.
 * Initialize starts the service with that app token. Each Send method looks up the event's type in
 * the same table and tracks the matching event token. Event parameters are never sent, and types
 * without an entry are ignored.
 */
using System.Collections.Generic;
using Minonix.Client.Statistics.Events;
using UnityEngine;
using Minonix.Utils.Logger;
using Minonix.Core.Logger;
using Com.Client.Common.Build;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Statistics.Adapters
{
    public sealed class AdjustAdapter : IStatisticAdapter
    {
        private readonly string _token;
        private readonly Dictionary<StatisticsEventType, string> _eventsTokens;

        private readonly AdjustStatisticService _adjustStatistic;

        /// <summary>
        /// The service is looked up only here, so an AdjustStatisticService must already be in a
        /// loaded scene when the adapter is built. Otherwise _adjustStatistic stays null for the
        /// adapter's lifetime.
        /// </summary>
        public AdjustAdapter(PlatformType platformType)
        {
            _token = string.Empty;
            _eventsTokens = new Dictionary<StatisticsEventType, string>();
            _adjustStatistic = Object.FindObjectOfType<AdjustStatisticService>();

            // Each listed platform maps the same seven event types. For any other platform, the
            // table stays empty and the token stays as set above, so every Send method finds no
            // entry and tracks nothing.
            if (platformType == PlatformType.iOS)
            {
                _token = "ADJUST_APP_TOKEN_IOS";
                _eventsTokens[StatisticsEventType.PurchaseFirst] = "ADJUST_EVENT_TOKEN_FIRST_PURCHASE_IOS";
                _eventsTokens[StatisticsEventType.LaunchFirstDay] = "ADJUST_EVENT_TOKEN_LAUNCH_FIRST_DAY_IOS";
                _eventsTokens[StatisticsEventType.LaunchSevenDay] = "ADJUST_EVENT_TOKEN_LAUNCH_SEVEN_DAY_IOS";
                _eventsTokens[StatisticsEventType.Level5] = "ADJUST_EVENT_TOKEN_LEVEL5_IOS";
                _eventsTokens[StatisticsEventType.Level10] = "ADJUST_EVENT_TOKEN_LEVEL10_IOS";
                _eventsTokens[StatisticsEventType.TutorialComplete] = "ADJUST_EVENT_TOKEN_TUTORIAL_COMPLETE_IOS";
                // FacebookLogin is reported under the social connect token.
                _eventsTokens[StatisticsEventType.FacebookLogin] = "ADJUST_EVENT_TOKEN_SOCIAL_CONNECT_IOS";
            }
            else if (platformType == PlatformType.Android)
            {
                _token = "ADJUST_APP_TOKEN_ANDROID";
                _eventsTokens[StatisticsEventType.PurchaseFirst] = "ADJUST_EVENT_TOKEN_FIRST_PURCHASE_ANDROID";
                _eventsTokens[StatisticsEventType.LaunchFirstDay] = "ADJUST_EVENT_TOKEN_LAUNCH_FIRST_DAY_ANDROID";
                _eventsTokens[StatisticsEventType.LaunchSevenDay] = "ADJUST_EVENT_TOKEN_LAUNCH_SEVEN_DAY_ANDROID";
                _eventsTokens[StatisticsEventType.Level5] = "ADJUST_EVENT_TOKEN_LEVEL5_ANDROID";
                _eventsTokens[StatisticsEventType.Level10] = "ADJUST_EVENT_TOKEN_LEVEL10_ANDROID";
                _eventsTokens[StatisticsEventType.TutorialComplete] = "ADJUST_EVENT_TOKEN_TUTORIAL_COMPLETE_ANDROID";
                _eventsTokens[StatisticsEventType.FacebookLogin] = "ADJUST_EVENT_TOKEN_SOCIAL_CONNECT_ANDROID";
            }
            else if (platformType == PlatformType.Amazon)
            {
                _token = "ADJUST_APP_TOKEN_AMAZON";
                _eventsTokens[StatisticsEventType.PurchaseFirst] = "ADJUST_EVENT_TOKEN_FIRST_PURCHASE_AMAZON";
                _eventsTokens[StatisticsEventType.LaunchFirstDay] = "ADJUST_EVENT_TOKEN_LAUNCH_FIRST_DAY_AMAZON";
                _eventsTokens[StatisticsEventType.LaunchSevenDay] = "ADJUST_EVENT_TOKEN_LAUNCH_SEVEN_DAY_AMAZON";
                _eventsTokens[StatisticsEventType.Level5] = "ADJUST_EVENT_TOKEN_LEVEL5_AMAZON";
                _eventsTokens[StatisticsEventType.Level10] = "ADJUST_EVENT_TOKEN_LEVEL10_AMAZON";
                _eventsTokens[StatisticsEventType.TutorialComplete] = "ADJUST_EVENT_TOKEN_TUTORIAL_COMPLETE_AMAZON";
                _eventsTokens[StatisticsEventType.FacebookLogin] = "ADJUST_EVENT_TOKEN_SOCIAL_CONNECT_AMAZON";
            }
        }

        public void Initialize()
        {
            LogService.Log(this, LogType.Statistics, "Initialize statistics");
            // Passes the app token chosen in the constructor for this platform.
            _adjustStatistic.Init(_token, true);
        }

        public void SendEvent(IStatisticEvent statisticEvent)
        {
            string token;
            // Only the event type decides what is tracked. A type with no token is dropped without
            // logging.
            if (_eventsTokens.TryGetValue(statisticEvent.Type, out token))
            {
                _adjustStatistic.TrackEvent(token);
            }
        }

        public void SendBusinessEvent(IBusinessEvent businessEvent)
        {
            // Business and error events use the same type-to-token table as ordinary events.
            string token;
            if (_eventsTokens.TryGetValue(businessEvent.Type, out token))
            {
                _adjustStatistic.TrackEvent(token);
            }
        }

        public void SendErrorEvent(IErrorEvent errorEvent)
        {
            string token;
            if (_eventsTokens.TryGetValue(errorEvent.Type, out token))
            {
                _adjustStatistic.TrackEvent(token);
            }
        }
    }
}
