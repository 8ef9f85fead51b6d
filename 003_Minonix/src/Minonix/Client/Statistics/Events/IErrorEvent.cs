/*
 * Statistic event that also carries a StatisticErrorLevel.
 */
namespace Minonix.Client.Statistics.Events
{
    public interface IErrorEvent : IStatisticEvent
    {
        StatisticErrorLevel ErrorLevel { get; }
    }
}
