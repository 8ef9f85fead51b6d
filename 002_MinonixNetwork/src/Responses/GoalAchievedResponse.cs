/*
 * Carries a list of GoalStatus entries under the GoalAchieved code.
 */
using System.Collections.Generic;
using Minonix.Common.Models;

namespace Minonix.Network.Responses
{
	public class GoalAchievedResponse : ResponseBase
	{
		public override int Event
		{
			get { return Events.GoalAchieved; }
		}

		public List<GoalStatus> Goals { get; set; }
	}
}
