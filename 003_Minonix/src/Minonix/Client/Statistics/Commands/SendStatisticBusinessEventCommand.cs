using System;
using Minonix.Client.Statistics.Events;
using strange.extensions.command.impl;

namespace Minonix.Client.Statistics.Commands
{
    /// <summary>
    /// Sends the dispatched purchase to the statistics service; the command itself is the event,
    /// its parameters being currency, amount, item type, item id and card type in that order.
    /// </summary>
    public sealed class SendStatisticBusinessEventCommand : Command, IBusinessEvent
    {
        [Inject]
        public IStatisticsService StatisticsService { get; set; }

        [Inject]
        public StatisticsEventType Type { get; set; }

        [Inject]
        public object[] Params { get; set; }

        public string Currency
        {
            get { return (string)Params[0]; }
        }

        public int Amount
        {
            get { return Convert.ToInt32(Params[1]); }
        }

        public string ItemType
        {
            get { return (string)Params[2]; }
        }

        public string ItemId
        {
            get { return (string)Params[3]; }
        }

        public string CardType
        {
            get { return (string)Params[4]; }
        }

        public override void Execute()
        {
            StatisticsService.SendBusinessEvent(this);
        }
    }
}
