/*
 * Turns a deflect effect into one DeflectInstance per selected target. Create requests targets
 * from the base class. OnTargetsUpdated then allocates an array matching the target count and
 * fills it in order, so effectInstances[i] always corresponds to targets[i]. Finally it calls
 * OnCreated with the array and the selection.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Targets;
using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Battle.Unit;

namespace Minonix.Client.Battle.Effects.EffectInstances.Creators
{
	public sealed class DeflectCreator : EffectInstanceCreator
	{
		#region Constructor
		public DeflectCreator(ITargetManager targetManager, IBattleField battleField, IEffectAnimationManager effectAnimationManager)
			: base(targetManager, battleField, effectAnimationManager)
		{
		}
		#endregion

		protected override void Create()
		{
			GetTargets();
		}

		#region Event handler

		protected override void OnTargetsUpdated(SelectedTargets selectedTargets)
		{
			base.OnTargetsUpdated(selectedTargets);

			List<IUnitController> targets = selectedTargets.Targets;
			IEffectInstance[] effectInstances = new IEffectInstance[targets.Count];

			for (int i = 0; i < targets.Count; i++)
			{
				// Each target gets its own parameters object, and no amount is involved, only the
				// event, the effect and the target.
				UnitInstanceParameters parameters = new UnitInstanceParameters(EffectEvent, Effect, targets[i]);
				effectInstances[i] = new DeflectInstance(parameters, EffectAnimationManager);
			}
			OnCreated(effectInstances, selectedTargets);
		}
		#endregion

	}
}
