/*
 * Vertical placements for a spell animation: top, middle, or bottom.
 */
namespace Minonix.Client.Battle
{
	public enum SpellAnimationHeight
	{
		Top,
		Middle,
		Bottom
	}
}
