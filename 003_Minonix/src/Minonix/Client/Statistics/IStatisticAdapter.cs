/*
 * Adapter contract with an Initialize method and send methods for general, business and error
 * events.
 */
using Minonix.Client.Statistics.Events;

namespace Minonix.Client.Statistics
{
    public interface IStatisticAdapter
    {
        void Initialize();

        void SendEvent(IStatisticEvent statisticEvent);

        void SendBusinessEvent(IBusinessEvent businessEvent);

        void SendErrorEvent(IErrorEvent errorEvent);
    }
}
