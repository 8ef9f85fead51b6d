/*
 * Twelve power effects, numbered from Heal at 0 through AddMana at 11.
 */
namespace Minonix.Common.Types
{
	public enum PowerEffect
	{
		Heal,
		Damage,
		BuffDamage,
		BuffDefense,
		BuffHealing,		
		BuffHP,
		BuffArmorPiercing,
		BuffMagicalShield,
		Poison,
		Stun,
		Protection,
		AddMana
	}
}
