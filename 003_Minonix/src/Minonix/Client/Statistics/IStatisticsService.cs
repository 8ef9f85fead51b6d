/*
 * Service contract with the same four members as IStatisticAdapter: initialize, plus sending
 * general, business and error events.
 */
using Minonix.Client.Statistics.Events;

namespace Minonix.Client.Statistics
{
    public interface IStatisticsService
    {
        void Initialize();

        void SendEvent(IStatisticEvent statisticEvent);

        void SendBusinessEvent(IBusinessEvent businessEvent);

        void SendErrorEvent(IErrorEvent errorEvent);
    }
}
