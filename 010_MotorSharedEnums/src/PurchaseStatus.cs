/*
 * Purchase results: Success 0, Cancel 1 and Error 2, in that order.
 */
namespace Motor.Shared.Enums {
	public enum PurchaseStatus { Success, Cancel, Error }
}
