/*
 * Two-value enum telling whether an amount is a Number or Percents.
 */
namespace Minonix.Common.Types
{
	public enum AmountValueType
	{
		Number,

		Percents
	}
}
