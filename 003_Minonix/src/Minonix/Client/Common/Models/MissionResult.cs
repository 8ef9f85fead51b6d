using Motor.Model;
using Motor.Shared.Enums;

namespace Minonix.Client.Common.Models
{
	/// <summary>
	/// Outcome of one battle in a mission.
	/// </summary>
	public class MissionResult
	{
		public MissionResult()
		{
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is victory.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is victory; otherwise, <c>false</c>.
		/// </value>
		public bool IsVictory { get; set; }

		/// <summary>
		/// Gets or sets the champion.
		/// </summary>
		/// <value>
		/// The champion.
		/// </value>
		public GameChampion Champion { get; set; }

		/// <summary>
		/// Gets or sets the killed guardians.
		/// </summary>
		/// <value>
		/// The killed guardians.
		/// </value>
		public int KilledGuardians { get; set; }

		/// <summary>
		/// Gets or sets the enemy champion hp left.
		/// </summary>
		/// <value>
		/// The enemy champion hp left.
		/// </value>
		public int EnemyChampionHpLeft { get; set; }

		/// <summary>
		/// Gets or sets the single used faction id.
		/// </summary>
		/// <value>
		/// The single used faction id.
		/// </value>
		public ColorType? SingleUsedFaction { get; set; }
		/// <summary>
		/// True when the battle was ended by the player rather than played out.
		/// </summary>
		public bool ManuallyStopped { get; set; }
	}
}
