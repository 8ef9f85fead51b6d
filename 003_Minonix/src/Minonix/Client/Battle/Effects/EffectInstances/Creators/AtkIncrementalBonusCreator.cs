/*
 * Builds one AtkIncrementalBonusInstance per selected target from an attack-bonus effect. Create
 * only requests targets through the base class. OnTargetsUpdated then fills an array sized to the
 * target list, one AtkBonusParameters per target holding that target and its signed bonus. It
 * hands the array and the selection to OnCreated, and an empty selection yields an empty array.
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
	public sealed class AtkIncrementalBonusCreator : EffectInstanceCreator
	{



		public AtkIncrementalBonusCreator(ITargetManager targetManager, IBattleField battleField, IEffectAnimationManager effectAnimationManager)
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
				// The bonus is evaluated per target, because in the Percents case the result
				// scales with the BaseAtk of targets[i].
				int atkBonus = GetAtkBonus(targets[i], Effect.AmountValue, Effect.Amount);
				if (Effect.EffectType == EffectType.ReduceAtk)
				{
					// A ReduceAtk effect negates the computed value, so a PercentMaxHp result of
					// 40 is applied as -40.
					atkBonus = -atkBonus;
				}
				AtkBonusParameters parameters = new AtkBonusParameters(EffectEvent, Effect, targets[i], atkBonus);

				effectInstances[i] = new AtkIncrementalBonusInstance(parameters, EffectAnimationManager);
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
						// Example: BaseAtk 80 and amount 50 give 80 * 50 / 100f = 40 before
						// rounding.
						return (unit.Model.BaseAtk * amount / 100f).RoundToInt();
					}
				case AmountValueType.PercentMaxHp:
					{
						// This uses the effect holder's MaxHp, whichever unit is passed in as the
						// target.
						return (EffectEvent.EffectHolder.Model.MaxHp * amount / 100f).RoundToInt();
					}
				default:
					{
						LogService.Error(this, LogType.Effect, "Unhandled skill effect AmountValueType: ", type);
						break;
					}
			}
			// This is reached only through the default branch after logging, and the instance for
			// that target is still built with a bonus of 0.
			return 0;
		}
		#endregion
	}
}
