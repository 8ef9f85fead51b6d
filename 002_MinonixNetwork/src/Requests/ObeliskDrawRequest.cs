using Minonix.Common.Models;
using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
	/// <summary>
	/// Клиент запрашивает драфт на обелиске
	/// </summary>
	[NetworkEvent(Events.ObeliskDraw)]
	public class ObeliskDrawRequest : IRequest {
		/// <summary>
		/// Event code for an obelisk draw.
		/// </summary>
		public int Event {
			get {
				return Events.ObeliskDraw;
			}
		}

		/// <summary>
		/// Obelisk to draw from.
		/// </summary>
		public int ObeliskId { get; set; }
	}
}
