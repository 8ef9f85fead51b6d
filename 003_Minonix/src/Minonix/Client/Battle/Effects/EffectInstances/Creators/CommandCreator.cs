/*
 * Wraps a command effect into one CommandInstance per selected target. Create only requests
 * targets. OnTargetsUpdated builds each instance from UnitInstanceParameters holding the event,
 * the effect and the target, then passes the array with the selection to OnCreated.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Targets;
using Minonix.Client.Battle.Targets.Domain;

namespace Minonix.Client.Battle.Effects.EffectInstances.Creators
{
	public sealed class CommandCreator : EffectInstanceCreator
	{



		public CommandCreator(ITargetManager targetManager, IBattleField battleField, IEffectAnimationManager effectAnimationManager)
			: base(targetManager, battleField, effectAnimationManager)
		{
		}

		protected override void Create()
		{
			GetTargets();
		}

		#region Event handler
		protected override void OnTargetsUpdated(SelectedTargets selectedTargets)
		{
			base.OnTargetsUpdated(selectedTargets);

			List<Unit.IUnitController> targets = selectedTargets.Targets;
			IEffectInstance[] effectInstances = new IEffectInstance[targets.Count];

			for (int i = 0; i < targets.Count; i++)
			{
				// No amount is computed here, because the parameters carry only the target, and an
				// empty selection gives an empty array.
				effectInstances[i] = new CommandInstance(new UnitInstanceParameters(EffectEvent, Effect, targets[i]), EffectAnimationManager);
			}
			OnCreated(effectInstances, selectedTargets);
		}
		#endregion
	}
}
