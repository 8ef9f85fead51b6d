/*
 * Three duration kinds: Endless at 0, TimeCounter at 1 and Dates at 2.
 */
namespace Minonix.Common.Types
{
	public enum SpecialItemDurationType
	{
		Endless,
		
		TimeCounter,
		
		Dates
	}
}
