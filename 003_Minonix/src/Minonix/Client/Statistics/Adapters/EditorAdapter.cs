/*
 * Statistics adapter that sends nothing and only writes each event to the log. Each entry shows
 * the event's type name and its Params serialized to JSON by Newtonsoft.
 */
using Minonix.Client.Statistics.Events;
using Newtonsoft.Json;
using Minonix.Utils.Logger;
using Minonix.Core.Logger;

namespace Minonix.Client.Statistics.Adapters
{
    public sealed class EditorAdapter : IStatisticAdapter
    {
        public void Initialize()
        {
            LogService.Log(this, LogType.Statistics, "Initialize editor statistics adapter.");
        }

        public void SendEvent(IStatisticEvent statisticEvent)
        {
            // For example, an event of type Level5 whose Params serialize to {"a":1} logs "Event:
            // Level5 ; params: {"a":1}". Null Params serialize as "null".
            LogService.Log(this, LogType.Statistics, "Event: {0} ; params: {1}", statisticEvent.Type.ToString(), JsonConvert.SerializeObject(statisticEvent.Params));
        }

        public void SendBusinessEvent(IBusinessEvent businessEvent)
        {
            LogService.Log(this, LogType.Statistics, "Event: {0} ; params: {1}", businessEvent.Type.ToString(), JsonConvert.SerializeObject(businessEvent.Params));
        }

        public void SendErrorEvent(IErrorEvent errorEvent)
        {
            LogService.Log(this, LogType.Statistics, "Event: {0} ; params: {1}", errorEvent.Type.ToString(), JsonConvert.SerializeObject(errorEvent.Params));
        }
    }
}
