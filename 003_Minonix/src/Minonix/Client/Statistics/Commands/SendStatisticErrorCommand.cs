using Minonix.Client.Statistics.Events;
using strange.extensions.command.impl;

namespace Minonix.Client.Statistics.Commands
{
    /// <summary>
    /// Sends the dispatched error (type, level and parameters) to the statistics service; the
    /// command itself is the event.
    /// </summary>
    public sealed class SendStatisticErrorCommand : Command, IErrorEvent
    {
        [Inject]
        public IStatisticsService StatisticsService { get; set; }

        [Inject]
        public StatisticsEventType Type { get; set; }

        [Inject]
        public StatisticErrorLevel ErrorLevel { get; set; }

        [Inject]
        public object[] Params { get; set; }

        public override void Execute()
        {
            StatisticsService.SendErrorEvent(this);
        }
    }
}
