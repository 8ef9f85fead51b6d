/*
 * Three selection modes: None at 0, Preselected at 1 and Random at 2.
 */
namespace Minonix.Common.Types
{
	public enum SelectionLevelUpType
	{
		None,
		Preselected,
		Random
	}
}
