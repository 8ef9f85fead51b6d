/*
 * Converts a freeze effect into one FreezeInstance per selected target. Create requests targets,
 * and OnTargetsUpdated builds the instances from UnitInstanceParameters. It then passes the array
 * with the selection to OnCreated.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Targets;
using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Battle.Unit;

namespace Minonix.Client.Battle.Effects.EffectInstances.Creators
{
	public sealed class FreezeCreator : EffectInstanceCreator
	{
		#region Constructor
		public FreezeCreator(ITargetManager targetManager, IBattleField battleField, IEffectAnimationManager effectAnimationManager)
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
			// The base handler runs even when the target list later turns out to be null.
			base.OnTargetsUpdated(selectedTargets);

			List<IUnitController> targets = selectedTargets.Targets;

			// A null target list ends creation early with OnCreated(null, null) instead of an
			// array, while an empty but non-null list still yields an empty array.
			if (targets == null)
			{
				OnCreated(null, null);
				return;
			}
			IEffectInstance[] effectInstances = new IEffectInstance[targets.Count];

			for (int i = 0; i < targets.Count; i++)
			{
				UnitInstanceParameters parameters = new UnitInstanceParameters(EffectEvent, Effect, targets[i]);
				effectInstances[i] = new FreezeInstance(parameters, EffectAnimationManager);
			}
			OnCreated(effectInstances, selectedTargets);
		}
		#endregion
	}
}
