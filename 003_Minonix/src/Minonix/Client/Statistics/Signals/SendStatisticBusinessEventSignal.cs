/*
 * Signal carrying a statistics event type and its argument array.
 */
using strange.extensions.signal.impl;
using Minonix.Client.Statistics.Events;

namespace Minonix.Client.Statistics.Signals
{
    public sealed class SendStatisticBusinessEventSignal : Signal<StatisticsEventType, object[]> { }
}
