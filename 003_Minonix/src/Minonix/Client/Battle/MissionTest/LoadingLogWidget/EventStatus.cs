/*
 * States of a loading log entry: in progress, succeeded, or failed.
 */
namespace Minonix.Client.Battle.MissionTest.LoadingLogWidget
{
    public enum EventStatus
    {
        InProgress,
        Ok,
        Error,
    }
}
