using System.Collections.Generic;
using Motor.Model;
using Motor.Shared;

namespace Minonix.Client.Common.Models
{
	public class MissionModel
	{
		public MissionModel()
		{
		}


		/// <summary>
		/// Айди мисии.
		/// </summary>
		/// <value>
		/// Мисия айди.
		/// </value>
		public int MissionId { get; set; }

		/// <summary>
		/// Волны мисии.
		/// </summary>
		/// <value>
		/// Волны.
		/// </value>
		public List<BattleWave> Waves { get; set; }

		/// <summary>
		/// ObjectId of this attempt at the mission.
		/// </summary>
		public ObjectId AttemptId { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is special.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is special; otherwise, <c>false</c>.
		/// </value>
		public bool IsSpecial { get; set; }
	}
}
