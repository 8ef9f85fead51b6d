/*
 * Carries the upgraded UserUnit under the UnitUpgrade code.
 */
using Minonix.Common.Models;

namespace Minonix.Network.Responses {
	public class UnitUpgradeResponse : ResponseBase {
		public override int Event {
			get {
				return Events.UnitUpgrade;
			}
		}
	    public UserUnit UserUnit { get; set; }
	}
}
