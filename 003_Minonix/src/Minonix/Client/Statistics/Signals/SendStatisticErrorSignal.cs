using strange.extensions.signal.impl;
using Minonix.Client.Statistics.Events;

namespace Minonix.Client.Statistics.Signals
{
    /// <summary>
    /// Like the event signal, with an error level between type and arguments.
    /// </summary>
    public sealed class SendStatisticErrorSignal : Signal<StatisticsEventType, StatisticErrorLevel, object[]>
    {
        /// <summary>
        /// Callers pass the event's parameters one by one; listeners get them as one array.
        /// </summary>
        public new void Dispatch(StatisticsEventType type, StatisticErrorLevel level, params object[] args)
        {
            base.Dispatch(type, level, args);
        }
    }
}
