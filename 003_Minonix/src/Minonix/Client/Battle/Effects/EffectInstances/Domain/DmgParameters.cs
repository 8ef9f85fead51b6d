/*
 * Unit effect parameters plus a fixed damage amount, which DmgInstance copies into its Dmg
 * property.
 */
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Unit;

namespace Minonix.Client.Battle.Effects.EffectInstances.Domain
{
	public class DmgParameters : UnitInstanceParameters
	{
		public readonly int Damage;

		public DmgParameters(EffectEvent effectEvent, Effect effect, IUnitController unit,
			int damage)
			: base(effectEvent, effect, unit)
		{
			Damage = damage;
		}
	}
}
