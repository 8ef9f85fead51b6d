/*
 * Carries no data; only the DeckUpdate event code is sent.
 */
namespace Minonix.Network.Responses
{
	public class DeckUpdateResponse : ResponseBase {
		public override int Event {
			get {
				return Events.DeckUpdate;
			}
		}
	}
}
