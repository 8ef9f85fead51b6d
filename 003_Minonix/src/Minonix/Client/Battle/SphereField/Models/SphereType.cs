/*
 * Sphere kinds: a simple one, a heal one, and four bomb variants.
 */
namespace Minonix.Client.Battle.SphereField.Models
{
	public enum SphereType
	{
		Simple,
		Heal,
		Bomb,
		VerticalBomb,
		HorizontalBomb,
		LightningBomb
	}
}
