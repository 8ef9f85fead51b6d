/*
 * Holds the XP and level of one levelup, with its automatic rewards.
 */
using System.Collections.Generic;


namespace Motor.Model
{
	public class UserLevelup
	{
		public int Xp { get; set; }
		public int Level { get; set; }

		public List<AutomaticLevelUp> AutomaticLevelUps { get; set; }
	}
}
