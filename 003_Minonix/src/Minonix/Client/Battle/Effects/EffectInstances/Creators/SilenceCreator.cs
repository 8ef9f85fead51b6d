/*
 * Builds one silence effect instance for each selected target. Create only asks for targets. When
 * OnTargetsUpdated receives the selection, it pairs each target with the current event and effect
 * and wraps them in a SilenceInstance. It then passes the whole array to OnCreated together with
 * the selection.
 */
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Targets;
using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Battle.Unit;

namespace Minonix.Client.Battle.Effects.EffectInstances.Creators
{
	public sealed class SilenceCreator : EffectInstanceCreator
	{
		private readonly IEffectManager _effectManager;

		public SilenceCreator(ITargetManager targetManager, IBattleField battleField,
			IEffectAnimationManager effectAnimationManager, IEffectManager effectManager)
			: base(targetManager, battleField, effectAnimationManager)
		{
			_effectManager = effectManager;
		}

		protected override void Create()
		{
			GetTargets();
		}

		protected override void OnTargetsUpdated(SelectedTargets selectedTargets)
		{
			base.OnTargetsUpdated(selectedTargets);

			var targets = selectedTargets.Targets;
			// The array is sized to the target count, so an empty selection still calls OnCreated,
			// with an empty array.
			var instances = new IEffectInstance[targets.Count];

			for (int i = 0; i < targets.Count; i++)
			{
				var instanceParams = new UnitInstanceParameters(EffectEvent, Effect, targets[i]);
				instances[i] = new SilenceInstance(instanceParams, EffectAnimationManager, _effectManager);
			}

			OnCreated(instances, selectedTargets);
		}
	}
}
