/*
 * Unit effect parameters extended with a damage value that is set once in the constructor and
 * readonly afterwards.
 */
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Unit;

namespace Minonix.Client.Battle.Effects.EffectInstances.Domain
{
	public class ClanBossCommandParameters : UnitInstanceParameters
	{
		public readonly int Damage;

		public ClanBossCommandParameters(EffectEvent effectEvent, Effect effect,
			IUnitController unit, int damage)
			: base(effectEvent, effect, unit)
		{
			Damage = damage;
		}
	}
}
