/*
 * Three item positions: Regular at 0, First at 1 and Last at 2.
 */
namespace Minonix.Common.Types
{
	public enum ItemType
	{
		Regular,
		First,
		Last
	}
}
