/*
 * Builds ClanBossDamageInstance objects for a clan-boss damage effect, one per selected target.
 * Each carries the boss animation name read from the effect and a damage value computed once from
 * the effect holder. Create only requests targets, and OnTargetsUpdated builds the array and
 * passes it with the selection to OnCreated. With an empty selection it still produces exactly one
 * instance, with no target and zero damage, so OnCreated always receives a non-empty array.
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
using Minonix.Client.Battle.Effects.Domain;

namespace Minonix.Client.Battle.Effects.EffectInstances.Creators
{
	public sealed class ClanBossDamageCreator : EffectInstanceCreator
	{



		public ClanBossDamageCreator(ITargetManager targetManager, IBattleField battleField, IEffectAnimationManager effectAnimationManager)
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

			// Effect must be a ClanBossDamageEffect here, or this cast throws
			// InvalidCastException.
			string bossAnimation = ((ClanBossDamageEffect)Effect).BossAnimation;
			// Two targets give an array of 2, while zero targets give an array of 1 so that slot 0
			// can hold the placeholder.
			int effectInstanceCount = targets.Count > 0 ? targets.Count : 1;
			IEffectInstance[] effectInstances = new IEffectInstance[effectInstanceCount];

			int dmg = GetDmgAmount(EffectEvent.EffectHolder, Effect.AmountValue, Effect.Amount);

			for (int i = 0; i < targets.Count; i++)
			{
				effectInstances[i] = GetInstance(targets[i], bossAnimation, dmg);
			}

			// Slot 0 is null only when the loop never ran, which means the target list was empty.
			if (effectInstances[0] == null)
			{
				// The placeholder has a null target and 0 damage but keeps the same boss
				// animation.
				effectInstances[0] = GetInstance(null, bossAnimation, 0);
			}

			OnCreated(effectInstances, selectedTargets);
		}

		#endregion

		#region PRIVATE METHODS
		private ClanBossDamageInstance GetInstance(IUnitController target, string bossAnimation, int damage)
		{
			ClanBossDamageParameters parameters = new ClanBossDamageParameters(EffectEvent, Effect, target, bossAnimation, damage);
			ClanBossDamageInstance instance = new ClanBossDamageInstance(parameters, EffectAnimationManager);

			return instance;
		}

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
						return (attacker.Model.CurrentAtk * amount / 100f).RoundToInt();
					}
				case AmountValueType.PercentMaxHp:
					{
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
