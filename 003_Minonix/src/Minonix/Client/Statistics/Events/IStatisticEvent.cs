/*
 * Base statistic event made of an event type and an untyped parameter array.
 */
namespace Minonix.Client.Statistics.Events
{
    public interface IStatisticEvent
    {
        StatisticsEventType Type { get; }

        object[] Params { get; }
    }
}
