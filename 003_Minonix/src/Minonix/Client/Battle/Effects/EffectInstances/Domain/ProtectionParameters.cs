/*
 * Unit effect parameters plus a protection amount and a percent flag. ProtectionInstance adds the
 * amount and later subtracts it with the same flag.
 */
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Unit;

namespace Minonix.Client.Battle.Effects.EffectInstances.Domain
{
	public class ProtectionParameters : UnitInstanceParameters
	{
		public readonly int Amount;
		public readonly bool IsPercent;

		public ProtectionParameters(EffectEvent effectEvent, Effect effect, IUnitController unit,
			int amount, bool isPercent)
			: base(effectEvent, effect, unit)
		{
			Amount = amount;
			IsPercent = isPercent;
		}
	}
}
