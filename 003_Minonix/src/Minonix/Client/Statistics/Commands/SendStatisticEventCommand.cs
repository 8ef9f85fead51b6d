using Minonix.Client.Statistics.Events;
using strange.extensions.command.impl;

namespace Minonix.Client.Statistics.Commands
{
    /// <summary>
    /// Sends the dispatched event type and parameters to the statistics service; the command itself
    /// is the event.
    /// </summary>
    public sealed class SendStatisticEventCommand : Command, IStatisticEvent
    {
        [Inject]
        public IStatisticsService StatisticsService { get; set; }

        [Inject]
        public StatisticsEventType Type { get; set; }

        [Inject]
        public object[] Params { get; set; }

        public override void Execute()
        {
            StatisticsService.SendEvent(this);
        }
    }
}
