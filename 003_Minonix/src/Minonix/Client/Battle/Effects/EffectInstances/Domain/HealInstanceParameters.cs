/*
 * Unit effect parameters plus the hit points to restore. HpInstance copies HpAmount at
 * construction and heals by it.
 */
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Unit;

namespace Minonix.Client.Battle.Effects.EffectInstances.Domain
{
	public class HealInstanceParameters : UnitInstanceParameters
	{
		public readonly int HpAmount;

		public HealInstanceParameters(EffectEvent effectEvent, Effect effect,
			IUnitController unit, int hpAmount)
			: base(effectEvent, effect, unit)
		{
			HpAmount = hpAmount;
		}
	}
}
