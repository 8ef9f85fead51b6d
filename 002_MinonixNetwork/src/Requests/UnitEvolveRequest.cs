/*
 * Carries a unit id string under the UnitEvolve code; UnitEvolveResponse returns the resulting
 * UserUnit.
 */
using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
	[NetworkEvent(Events.UnitEvolve)]
	public class UnitEvolveRequest : IRequest {
		public int Event {
			get {
				return Events.UnitEvolve;
			}
		}

		public string UnitId { get; set; }
	}
}
