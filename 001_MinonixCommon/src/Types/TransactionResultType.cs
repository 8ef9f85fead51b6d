/*
 * Three transaction outcomes: Successfull at 0, Cancelled at 1 and Error at 2.
 */
namespace Minonix.Common.Types
{
	public enum TransactionResultType
	{
		Successfull,
		
		Cancelled,
		
		Error
	}
}
