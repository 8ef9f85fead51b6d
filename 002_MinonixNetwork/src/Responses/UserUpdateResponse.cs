/*
 * Carries optional coin, energy, gem and dust values; each is nullable, so an unset value stays
 * null.
 */
namespace Minonix.Network.Responses
{
	public class UserUpdateResponse : ResponseBase {
		public override int Event {
			get {
				return Events.UserUpdate;
			}
		}

		public int? Coins { get; set; }
		public int? Energy { get; set; }
        public int? Gems { get; set; }
        public int? Dust { get; set; }
	}
}
