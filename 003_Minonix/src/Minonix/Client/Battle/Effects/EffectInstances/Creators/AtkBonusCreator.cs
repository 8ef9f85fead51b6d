/*
 * Turns an attack-bonus or attack-reduction effect into one AtkBonusInstance per selected target.
 * Create only asks the base class for targets. The OnTargetsUpdated override builds the instances:
 * it sizes an array to the target list, computes each target's bonus, and passes the array with
 * the selection to OnCreated.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Targets;
using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Core;
using Motor.Shared.Enums;
using Minonix.Utils.Logger;
using Minonix.Core.Logger;

namespace Minonix.Client.Battle.Effects.EffectInstances.Creators
{
	public sealed class AtkBonusCreator : EffectInstanceCreator
	{



		public AtkBonusCreator(ITargetManager targetManager, IBattleField battleField, IEffectAnimationManager effectAnimationManager)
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

			for (int i = 0; i < selectedTargets.Targets.Count; i++)
			{
				// The bonus is computed inside the loop because the Percents case depends on each
				// target's own BaseAtk, so different targets can get different values.
				int atkBonus = GetAtkBonus(targets[i], Effect.AmountValue, Effect.Amount);
				if (Effect.EffectType == EffectType.ReduceAtk)
				{
					// ReduceAtk reuses the same amount with its sign flipped, so a bonus of 30
					// becomes -30.
					atkBonus = -atkBonus;
				}
				AtkBonusParameters parameters = new AtkBonusParameters(EffectEvent, Effect, targets[i], atkBonus);

				effectInstances[i] = new AtkBonusInstance(parameters, EffectAnimationManager);
			}
			OnCreated(effectInstances, selectedTargets);
		}
		#endregion

		#region PRIVATE METHODS
		private int GetAtkBonus(IUnitController unit, AmountValueType type, int amount)
		{
			switch (type)
			{
				case AmountValueType.Number:
					{
						return amount;
					}
				case AmountValueType.Percents:
					{
						// This is a percentage of the target's BaseAtk, not its current attack:
						// BaseAtk 120 with amount 25 gives 120 * 25 / 100f = 30.
						return (unit.Model.BaseAtk * amount / 100f).RoundToInt();
					}
				case AmountValueType.PercentMaxHp:
					{
						// Unlike Percents, this reads the effect holder's MaxHp, so every target
						// gets the same value.
						return (EffectEvent.EffectHolder.Model.MaxHp * amount / 100f).RoundToInt();
					}
				default:
					{
						LogService.Error(this, LogType.Effect, "Unhandled skill effect AmountValueType: ", type);
						break;
					}
			}
			// Unknown types are logged and yield 0, so the instance for that target is still
			// created with no bonus.
			return 0;
		}
		#endregion
	}
}
