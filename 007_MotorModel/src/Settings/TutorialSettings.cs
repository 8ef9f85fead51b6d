/*
 * Holds the mission id and mission counts that start tutorials, plus the user unit used in the
 * evolve tutorial.
 */
using Motor.Protocol.Messages;

namespace Motor.Model.Settings
{
	public class TutorialSettings
	{

		public int MissionIdForLoseTutorial { get; set; }
		public int MissionCountForObeliskTutorial { get; set; }
		public int MissionCountForSocialLoginTutorial { get; set; }

		public UserUnit EvolveUnit { get; set; }

	}
}
