/*
 * Creates one DmgInstance per selected target for a damage effect. Create only requests targets.
 * OnTargetsUpdated computes a single damage figure from the effect holder and shares it across
 * every target through DmgParameters. It then passes the array and the selection to OnCreated.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Targets;
using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Core;
using Motor.Shared.Enums;
using UnityEngine;

namespace Minonix.Client.Battle.Effects.EffectInstances.Creators
{
	public sealed class DmgCreator : EffectInstanceCreator
	{



		public DmgCreator(ITargetManager targetManager, IBattleField battleField, IEffectAnimationManager effectAnimationManager)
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
			List<IUnitController> targets = selectedTargets.Targets;
			IEffectInstance[] effectInstances = new IEffectInstance[targets.Count];

			// The damage is computed once, before the loop, because it reads only the effect
			// holder, so all targets receive the same value, for example 70 each across 3 targets.
			int dmg = GetDmgAmount(EffectEvent.EffectHolder, Effect.AmountValue, Effect.Amount);

			for (int i = 0; i < targets.Count; i++)
			{
				DmgParameters parameters = new DmgParameters(EffectEvent, Effect, targets[i], dmg);

				effectInstances[i] = new DmgInstance(parameters, EffectAnimationManager);
			}

			OnCreated(effectInstances, selectedTargets);
		}
		#endregion

		#region PRIVATE METHODS
		private int GetDmgAmount(IUnitController attacker, AmountValueType type, int amount)
		{
			switch (type)
			{
				case AmountValueType.Number:
					{
						return amount;
					}
				case AmountValueType.Percents:
					{
						// This uses the attacker's CurrentAtk, so CurrentAtk 150 with amount 40
						// gives 150 * 40 / 100f = 60.
						return (attacker.Model.CurrentAtk * amount / 100f).RoundToInt();
					}
				case AmountValueType.PercentMaxHp:
					{
						// This reads EffectEvent.EffectHolder directly, which is the same unit the
						// caller passes in as attacker.
						return (EffectEvent.EffectHolder.Model.MaxHp * amount / 100f).RoundToInt();
					}
				default:
					{
						Debug.LogError(string.Format("Unhandled skill effect AmountValueType: {0}", type));
						break;
					}
			}
			return 0;
		}
		#endregion
	}
}
