using Minonix.Client.Statistics.Events;
using Minonix.Utils.Logger;
using Minonix.Core.Logger;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Statistics.Adapters
{
    /// <summary>
    /// Measures sessions, events and purchases through the MatStatisticService in the scene;
    /// errors are not sent to it.
    /// </summary>
    public sealed class MobileAppTrackerAdapter : IStatisticAdapter
    {
        private const string AdvertiserId = "MAT_ADVERTISER_ID";
        private const string ConversionKey = "MAT_CONVERSION_KEY";

        private readonly MatStatisticService _matStatistic;

        public MobileAppTrackerAdapter()
        {
            _matStatistic = Object.FindObjectOfType<MatStatisticService>();
        }

        public void Initialize()
        {
            LogService.Log(this, LogType.Statistics, "Initialize mobile app tracker adapter.");
            _matStatistic.Init(AdvertiserId, ConversionKey, Application.identifier);
        }

        public void SendEvent(IStatisticEvent statisticEvent)
        {
            _matStatistic.TrackEvent(statisticEvent.Type.ToString(), (int)statisticEvent.Type);
        }

        public void SendBusinessEvent(IBusinessEvent businessEvent)
        {
            _matStatistic.TrackEvent(businessEvent.Type.ToString(), (int)businessEvent.Type);
        }

        public void SendErrorEvent(IErrorEvent errorEvent)
        {
        }
    }
}
