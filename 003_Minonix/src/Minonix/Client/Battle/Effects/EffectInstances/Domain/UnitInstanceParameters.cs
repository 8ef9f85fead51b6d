/*
 * Adds the target unit controller to the event and effect. The creators build one of these per
 * selected target.
 */
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Unit;

namespace Minonix.Client.Battle.Effects.EffectInstances.Domain
{
	public class UnitInstanceParameters : EffectInstanceParameters
	{
		public readonly IUnitController Unit;

		public UnitInstanceParameters(EffectEvent effectEvent, Effect effect, IUnitController unit)
			: base(effectEvent, effect)
		{
			Unit = unit;
		}
	}
}
