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

        /// <summary>
        /// Callers pass the event's parameters one by one; listeners get them as one array.
        /// </summary>
        public new void Dispatch(StatisticsEventType type, params object[] args)
        {
            base.Dispatch(type, args);
        }
    }
}
