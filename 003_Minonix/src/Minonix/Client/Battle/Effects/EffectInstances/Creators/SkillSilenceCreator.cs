/*
 * Builds one skill-silence effect instance for each selected target. Create only requests targets.
 * When OnTargetsUpdated receives the selection, it pairs each target with the current event and
 * effect and builds a SkillSilenceInstance with the animation and effect managers. It then passes
 * the array and the selection to OnCreated.
 */
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Targets;
using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Battle.Unit;

namespace Minonix.Client.Battle.Effects.EffectInstances.Creators
{
	public sealed class SkillSilenceCreator : EffectInstanceCreator
	{
		private readonly IEffectManager _effectManager;

		public SkillSilenceCreator(ITargetManager targetManager, IBattleField battleField,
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
			// The array is sized to the target count, so no targets means OnCreated gets an empty
			// array.
			var instances = new IEffectInstance[targets.Count];

			for (int i = 0; i < targets.Count; i++)
			{
				var instanceParams = new UnitInstanceParameters(EffectEvent, Effect, targets[i]);
				instances[i] = new SkillSilenceInstance(instanceParams, EffectAnimationManager, _effectManager);
			}

			OnCreated(instances, selectedTargets);
		}
	}
}
