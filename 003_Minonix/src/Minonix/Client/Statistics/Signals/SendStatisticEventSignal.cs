using strange.extensions.signal.impl;
using Minonix.Client.Statistics.Events;

namespace Minonix.Client.Statistics.Signals
{
    public sealed class SendStatisticEventSignal : Signal<StatisticsEventType, object[]>
    {
        /// <summary>
        /// Shared zero-length array, so events without arguments need not allocate one.
        /// </summary>
        public static readonly object[] EmptyArgs = new object[0];
    }
}
