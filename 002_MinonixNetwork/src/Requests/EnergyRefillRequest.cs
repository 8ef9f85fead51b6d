using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
	/// <summary>
	/// Client request to refill user energy
	/// </summary>
	[NetworkEvent(Events.EnergyRefill)]
	public class EnergyRefillRequest : IRequest
	{
		/// <summary>
		/// Event code for refilling energy.
		/// </summary>
		public int Event
		{
			get
			{
				return Events.EnergyRefill;
			}
		}

		/// <summary>
		/// Energy units to add.
		/// </summary>
		public int EnergyAmount { get; set; }
	}
}
