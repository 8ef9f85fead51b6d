/*
 * Unit effect parameters that add a damage value and an animation name. Note that the constructor
 * takes the animation before the damage.
 */
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Unit;

namespace Minonix.Client.Battle.Effects.EffectInstances.Domain
{
	public class ClanBossDamageParameters : UnitInstanceParameters
	{
		public readonly int Damage;
		public readonly string Animation;

		public ClanBossDamageParameters(EffectEvent effectEvent, Effect effect,
			IUnitController unit, string animation, int damage)
			: base(effectEvent, effect, unit)
		{
			Damage = damage;
			Animation = animation;
		}
	}
}
