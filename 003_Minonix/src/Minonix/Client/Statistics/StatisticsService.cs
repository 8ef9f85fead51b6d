/*
 * Fans statistics calls out to a list of adapters built once in the constructor. Release builds
 * register three analytics adapters ahead of an editor adapter, and other builds register only the
 * editor adapter, so every build has at least one. Initialize and each Send method call the
 * adapters in list order.
 */
using System.Collections.Generic;
using Minonix.Client.Core;
using Minonix.Client.Statistics.Adapters;
using Minonix.Client.Statistics.Events;
using Minonix.Utils.Logger;
using strange.extensions.injector.api;

namespace Minonix.Client.Statistics
{
    public sealed class StatisticsService : IStatisticsService
    {
        private readonly IList<IStatisticAdapter> _adapters;

        [Construct]
        public StatisticsService(IApp app)
        {
            _adapters = new List<IStatisticAdapter>();

            // The release flag from build data decides whether the external adapters join. For
            // example, a release build ends with four adapters and a non-release build with one.
            if (app.BuildData.Release)
            {
                _adapters.Add(new AdjustAdapter(app.BuildInfo.Platform));
                _adapters.Add(new GameAnaliticsAdapter());
                _adapters.Add(new MobileAppTrackerAdapter());
            }

            // Added unconditionally and always last in the list.
            _adapters.Add(new EditorAdapter());
        }

        public void Initialize()
        {
            LogService.Log(this, "Statistics service initialize");

            for (var i = 0; i < _adapters.Count; i++)
            {
                _adapters[i].Initialize();
            }
        }

        public void SendEvent(IStatisticEvent statisticEvent)
        {
            for (var i = 0; i < _adapters.Count; i++)
            {
                _adapters[i].SendEvent(statisticEvent);
            }
        }

        public void SendBusinessEvent(IBusinessEvent businessEvent)
        {
            for (var i = 0; i < _adapters.Count; i++)
            {
                _adapters[i].SendBusinessEvent(businessEvent);
            }
        }

        public void SendErrorEvent(IErrorEvent errorEvent)
        {
            for (var i = 0; i < _adapters.Count; i++)
            {
                _adapters[i].SendErrorEvent(errorEvent);
            }
        }
    }
}
