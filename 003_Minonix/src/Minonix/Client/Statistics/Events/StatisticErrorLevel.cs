/*
 * Error severities from Debug at 1 up to Critical at 5.
 */
namespace Minonix.Client.Statistics.Events
{
    public enum StatisticErrorLevel
    {
        Debug = 1,
        Info = 2,
        Warning = 3,
        Error = 4,
        Critical = 5
    }
}
