/*
 * Four colour factions at 0 to 3 plus Any at 4; these numbers differ from ColorType's values.
 */
namespace Minonix.Common.Types
{
	public enum FactionType
	{
		Red,
		Green,
		Blue,
		Yellow,
		Any
	}
}
