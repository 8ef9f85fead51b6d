/*
 * Turns a heal effect into one HpInstance per selected target. Create only requests targets.
 * OnTargetsUpdated computes a single heal amount from the effect holder and stores it with each
 * target in HealInstanceParameters. It then passes the array and the selection to OnCreated.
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
	public sealed class HpCreator : EffectInstanceCreator
	{



		public HpCreator(ITargetManager targetManager, IBattleField battleField, IEffectAnimationManager effectAnimationManager)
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

			// The heal is computed once from the effect holder, so every target is healed by the
			// same amount whatever its own stats are.
			int healAmount = GetHealAmount(EffectEvent.EffectHolder, Effect.AmountValue, Effect.Amount);

			for (int i = 0; i < targets.Count; i++)
			{
				HealInstanceParameters parameters = new HealInstanceParameters(EffectEvent, Effect, targets[i], healAmount);

				effectInstances[i] = new HpInstance(parameters, EffectAnimationManager);
			}
			OnCreated(effectInstances, selectedTargets);
		}
		#endregion


		#region PRIVATE METHODS
		private int GetHealAmount(IUnitController skillHolder, AmountValueType type, int amount)
		{
			switch (type)
			{
				case AmountValueType.Number:
					{
						return amount;
					}
				case AmountValueType.Percents:
					{
						// The heal scales with the holder's CurrentAtk, so CurrentAtk 90 and
						// amount 50 give 45.
						return (skillHolder.Model.CurrentAtk * amount / 100f).RoundToInt();
					}
				case AmountValueType.PercentMaxHp:
					{
						// The heal scales with the holder's MaxHp, so MaxHp 800 and amount 15 give
						// 120.
						return (skillHolder.Model.MaxHp * amount / 100f).RoundToInt();
					}
				default:
					{
						Debug.LogError(string.Format("Unhandled skill effect AmountValueType: {0}", type));
						break;
					}
			}
			// Unhandled types are logged and produce a heal amount of 0, and each instance is
			// still built with that value.
			return 0;
		}
		#endregion
	}
}
