/*
 * Payment offer tags; Undefined is 0, the value of an unset field.
 */
namespace Motor.Shared.Enums
{
	public enum PaymentTagType
	{
		Undefined,
		BestPrice,
		BestSeller,
		Discount, 
		SpecialOffer,
		SaleNonDepositor,
	}
}
