using strange.extensions.signal.impl;
using Minonix.Client.Statistics.Events;

namespace Minonix.Client.Statistics.Signals
{
    /// <summary>
    /// Like the event signal, with an error level between type and arguments.
    /// </summary>
    public sealed class SendStatisticErrorSignal : Signal<StatisticsEventType, StatisticErrorLevel, object[]> { }
}
