/*
 * Carries GoalStatus lists grouped under string keys, sent with the EventGoalAchieved code.
 */
using System.Collections.Generic;
using Minonix.Common.Models;

namespace Minonix.Network.Responses
{
	public class EventGoalsAchievedResponse : ResponseBase
	{
		public override int Event
		{
			get { return Events.EventGoalAchieved; }
		}

		public Dictionary<string, List<GoalStatus>> Goals { get; set; }
	}
}
