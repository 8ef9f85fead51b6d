/*
 * Carries a list of GoalStatus entries under the AchievementCompleted code.
 */
using System.Collections.Generic;
using Minonix.Common.Models;

namespace Minonix.Network.Responses
{
	public class AchievementCompletedResponse : ResponseBase
	{
		public override int Event
		{
			get { return Events.AchievementCompleted; }
		}

		public List<GoalStatus> Achievements { get; set; }
	}
}
