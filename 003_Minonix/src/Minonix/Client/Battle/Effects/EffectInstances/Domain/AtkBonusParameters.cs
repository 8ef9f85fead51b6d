/*
 * Unit effect parameters that also carry an integer attack bonus, fixed once at construction for
 * the consuming instance.
 */
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Unit;

namespace Minonix.Client.Battle.Effects.EffectInstances.Domain
{
	public class AtkBonusParameters : UnitInstanceParameters
	{
		public readonly int Bonus;

		public AtkBonusParameters(
			EffectEvent effectEvent,
			Effect effect,
			IUnitController unit,
			int bonus
		) : base(effectEvent, effect, unit)
		{
			Bonus = bonus;
		}
	}
}
