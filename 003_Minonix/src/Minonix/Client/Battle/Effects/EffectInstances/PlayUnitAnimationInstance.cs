/*
 * Effect that changes no game state on apply. Instead it plays a named animation on its unit's
 * view when the animation phase starts.
 */
using Motor.Shared.Enums;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
	public class PlayUnitAnimationInstance : UnitEffectInstance<PlayUnitAnimationParameters>
	{
		public readonly string AnimationName;

		public PlayUnitAnimationInstance(PlayUnitAnimationParameters parameters, 
			IEffectAnimationManager animationManager) : base(parameters, animationManager)
		{
			AnimationName = parameters.Animation;
		}

		public override EffectType[] SupportedEffectTypes => new[] {EffectType.PlayBossUnitAnimation};

		protected override void OnApply() { }

		protected override void OnStartAnimationPlaying()
		{
			// The base handling runs first, then the named animation plays. A null unit skips
			// playback without error.
			base.OnStartAnimationPlaying();
			if(Unit != null)
				Unit.View.PlayAnimation(AnimationName);
		}
	}
}
