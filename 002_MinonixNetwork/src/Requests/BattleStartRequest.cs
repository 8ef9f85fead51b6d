using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
	/// <summary>
	/// Запрос на подтверждение вступления в битву
	/// </summary>
	[NetworkEvent(Events.BattleStart)]
	public class BattleStartRequest : IRequest
	{
		/// <summary>
		/// Event code for starting a battle.
		/// </summary>
		public int Event
		{
			get
			{
				return Events.BattleStart;
			}
		}

		/// <summary>
		/// id миссии
		/// </summary>
		public int MissionId { get; set; }
	}
}
