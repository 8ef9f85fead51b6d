/*
 * Three difficulty levels in order: Easy 0, Medium 1 and Hard 2.
 */
namespace Minonix.Common.Types
{
	public enum DifficultyType
    {
		Easy,

		Medium,

		Hard
	}
}
