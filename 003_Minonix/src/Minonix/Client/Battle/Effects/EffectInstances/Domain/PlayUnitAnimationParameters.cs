/*
 * Unit effect parameters plus the animation name that PlayUnitAnimationInstance plays on its unit
 * when animation starts.
 */
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Unit;

namespace Minonix.Client.Battle.Effects.EffectInstances.Domain
{
	public class PlayUnitAnimationParameters : UnitInstanceParameters
	{
		public readonly string Animation;

		public PlayUnitAnimationParameters(EffectEvent effectEvent, Effect effect, IUnitController unit,
			string animation)
			: base(effectEvent, effect, unit)
		{
			Animation = animation;
		}
	}
}
