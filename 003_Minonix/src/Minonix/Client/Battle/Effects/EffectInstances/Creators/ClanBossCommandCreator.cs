/*
 * Converts a clan-boss command effect into one ClanBossCommandInstance per selected target. Create
 * requests targets from the base class, and OnTargetsUpdated builds the instances. It computes a
 * single damage figure from the effect holder and shares it across all targets. Each target and
 * that figure go into ClanBossCommandParameters before the array and selection are passed to
 * OnCreated.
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
	public sealed class ClanBossCommandCreator : EffectInstanceCreator
	{



		public ClanBossCommandCreator(ITargetManager targetManager, IBattleField battleField, IEffectAnimationManager effectAnimationManager)
			: base(targetManager, battleField, effectAnimationManager)
		{

		}

		protected override void Create()
		{
			GetTargets();
		}

		#region EVENT HANDLERS
		protected override void OnTargetsUpdated(SelectedTargets selectedTargets)
		{
			base.OnTargetsUpdated(selectedTargets);
			List<IUnitController> targets = selectedTargets.Targets;
			IEffectInstance[] effectInstances = new IEffectInstance[targets.Count];

			// The damage is computed once, outside the loop, because it depends only on the effect
			// holder and never on the target.
			int dmg = GetDmgAmount(EffectEvent.EffectHolder, Effect.AmountValue, Effect.Amount);

			for (int i = 0; i < targets.Count; i++)
			{
				ClanBossCommandParameters parameters = new ClanBossCommandParameters(EffectEvent, Effect, targets[i], dmg);

				effectInstances[i] = new ClanBossCommandInstance(parameters, EffectAnimationManager);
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
						// This scales with the attacker's CurrentAtk, so CurrentAtk 200 and amount
						// 35 give 70.
						return (attacker.Model.CurrentAtk * amount / 100f).RoundToInt();
					}
				case AmountValueType.PercentMaxHp:
					{
						return (EffectEvent.EffectHolder.Model.MaxHp * amount / 100f).RoundToInt();
					}
				default:
					{
						// Unhandled types are logged through Unity and fall through to return 0.
						Debug.LogError(string.Format("Unhandled skill effect AmountValueType: {0}", type));
						break;
					}
			}
			return 0;
		}
		#endregion

	}
}
