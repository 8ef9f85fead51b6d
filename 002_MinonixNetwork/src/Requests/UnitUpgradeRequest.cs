using Indigo.Network.Shared;

namespace Minonix.Network.Requests {
	/// <summary>
	/// Клиент запрашивает апгрейд юнита пользователя
	/// </summary>
	[NetworkEvent(Events.UnitUpgrade)]
	public class UnitUpgradeRequest : IRequest {
		/// <summary>
		/// Event code for upgrading a unit.
		/// </summary>
		public int Event {
			get {
				return Events.UnitUpgrade;
			}
		}

		/// <summary>
		/// Id of the user unit to upgrade.
		/// </summary>
		public string UnitId { get; set; }
	}
}
