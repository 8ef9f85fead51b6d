/*
 * Carries a new unit, a new spell, an artifact id and a dust count; references not set stay null
 * and the ints stay 0.
 */
using Minonix.Common.Models;

namespace Minonix.Network.Responses
{
	public class ObeliskDrawResponse : ResponseBase {
		public override int Event {
			get {
				return Events.ObeliskDraw;
			}
		}

	    public UserUnit NewUnit { get; set; }

	    public UserSpell NewSpell { get; set; }

	    public int NewArtifactId { get; set; }

        public int Dust { get; set; }
    }
}
