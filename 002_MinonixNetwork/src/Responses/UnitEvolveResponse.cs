/*
 * Carries the evolved UserUnit under the UnitEvolve code.
 */
using Minonix.Common.Models;

namespace Minonix.Network.Responses
{
	public class UnitEvolveResponse : ResponseBase {
		public override int Event {
			get {
				return Events.UnitEvolve;
			}
		}
	    public UserUnit UserUnit { get; set; }
	}
}
