/*
 * Root parameter type pairing the triggering effect event with the effect. EffectInstance warns if
 * either is null.
 */
using Minonix.Client.Battle.Effects.Domain;

namespace Minonix.Client.Battle.Effects.EffectInstances.Domain
{
	public class EffectInstanceParameters
	{
		public readonly EffectEvent EffectEvent;
		public readonly Effect Effect;

		public EffectInstanceParameters(EffectEvent effectEvent, Effect effect)
		{
			EffectEvent = effectEvent;
			Effect = effect;
		}
	}
}
