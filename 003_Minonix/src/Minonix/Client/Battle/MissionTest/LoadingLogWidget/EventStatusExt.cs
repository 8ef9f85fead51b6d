/*
 * Maps each EventStatus to its bracketed log label, such as "[OK]".
 */
using System;

namespace Minonix.Client.Battle.MissionTest.LoadingLogWidget
{
    public static class EventStatusExt
    {
        public static string GetText(this EventStatus status)
        {
            switch (status)
            {
                case EventStatus.InProgress:
                    return "[IN PROGRESS]";
                case EventStatus.Ok:
                    return "[OK]";
                case EventStatus.Error:
                    return "[ERROR]";
                default:
                    // Any other value, including a cast of an undefined number, throws instead of
                    // returning a label.
                    throw new ArgumentOutOfRangeException("status", status, null);
            }
        }
    }
}
