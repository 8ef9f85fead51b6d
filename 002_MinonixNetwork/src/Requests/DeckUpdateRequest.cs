/*
 * Carries a champion id and a whole Deck under the DeckUpdate code; DeckUpdateResponse carries no
 * fields.
 */
using Minonix.Common.Models;
using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
	[NetworkEvent(Events.DeckUpdate)]
	public class DeckUpdateRequest : IRequest {
		public int Event {
			get {
				return Events.DeckUpdate;
			}
		}

		// Id of player chaimpion
		public string ChampionId { get; set; }

		// Player deck
		public Deck Deck { get; set; }
	}
}
