/*
 * Drives a boss's skill cooldown bar. The constructor picks the unit's start-of-turn skills that
 * carry no RemtimeOnTurn or RemainingExists effect, passes them to the view with their starting
 * counts, and subscribes to turn and effect events; Dispose must be called to unsubscribe. Counts
 * are recomputed after each turn of the unit's own side. A skill that fires is flashed and reset
 * to its trigger amount.
 */
namespace Minonix.Client.Battle.Unit.Boss.SkillCooldownCounter
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Minonix.Client.Battle.Effects;
	using Minonix.Client.Battle.Effects.Domain;
	using Minonix.Client.Battle.Skills;
	using Minonix.Client.Battle.Type;
	using Minonix.Client.Battle.Unit;
	using Motor.Model;
	using Motor.Model.Effect;
	using Motor.Shared.Enums;

	public class CountersBarController : IDisposable
	{
		private readonly CountersBarView _view;
		private readonly IUnitController _unitController;
		private readonly BattleGame _battleGame;
		private readonly List<Skill> _turnBasedSkills = new List<Skill>();
		private readonly IEffectManager _effectManager;
		/// <summary>
		/// Set only while an effect event from one of this unit's start-of-turn skills is being
		/// processed, pairing a start event with its finish.
		/// </summary>
		private bool _trackEffectEvent;

		public CountersBarController(CountersBarView view,
			IUnitController unitController,
			BattleGame battleGame,
			IEffectManager effectManager)
		{
			_view = view;
			_unitController = unitController;
			_battleGame = battleGame;
			_effectManager = effectManager;

			for (int i = 0; i < _unitController.Model.Skills.Count; ++ i)
			{
				if (_unitController.Model.Skills[i].Trigger.TriggerType == SkillTriggerType.StartOfTurn)
				{
					List<BaseEffect> _skillEffects = _unitController.Model.Skills[i].SkillEffects;
					bool hasRemtimeEffect = _skillEffects.Count(effect => effect.Type == EffectType.RemtimeOnTurn || effect.Type == EffectType.RemainingExists) != 0;
					if (!hasRemtimeEffect)
					{
						_turnBasedSkills.Add(_unitController.Model.Skills[i]);
					}
				}
			}

			var skillRemainingTurns = new int[_turnBasedSkills.Count];
			for (var skillIndex = 0; skillIndex < skillRemainingTurns.Length; skillIndex++)
			{
				// The displayed count is one less than GetRemainingTurnCount for round 1, so a
				// result of 3 shows 2.
				int remainingTurnCount = _turnBasedSkills[skillIndex].GetRemainingTurnCount(_unitController, 1) - 1;
				skillRemainingTurns[skillIndex] = remainingTurnCount;
			}

			_view.Init(_turnBasedSkills.ToArray(), skillRemainingTurns);

			_battleGame.OnTurnCompelte += OnTurnCompelte;

			_effectManager.EventProcessingStarted += OnEffectEventProcessingStarted;
			_effectManager.EventProcessingFinished += OnEffectEventProcessingFinished;
		}

		public void Dispose()
		{
			_battleGame.OnTurnCompelte -= OnTurnCompelte;
			_effectManager.EventProcessingStarted -= OnEffectEventProcessingStarted;
			_effectManager.EventProcessingFinished -= OnEffectEventProcessingFinished;
		}

		private void OnTurnCompelte(bool isCompletedByLeftSide, int nextRound)
		{
			BattleFieldSide compliteSide = isCompletedByLeftSide ? BattleFieldSide.Left : BattleFieldSide.Right;
			BattleFieldSide unitSide = _unitController.Player.BattleFieldSide;
			// Turns completed by the other side leave the counters unchanged.
			if (compliteSide != unitSide)
			{
				return;
			}

			for (int i = 0; i < _turnBasedSkills.Count; i++)
			{
				Skill skill = _turnBasedSkills[i];
				int remainingTurnCount = skill.GetRemainingTurnCount(_unitController, nextRound) - 1;
				_view.SetRemainingTurns(skill, remainingTurnCount);
			}
		}

		private void OnEffectEventProcessingStarted(EffectEvent effectEvent)
		{
			_trackEffectEvent = false;

			Skill skill = effectEvent.TargetAdditionalInfo.Skill;
			if (skill == null)
			{
				return;
			}

			// Effects held by other units are ignored, and the flag stays false so the finish
			// handler does nothing.
			if (effectEvent.EffectHolder == null || effectEvent.EffectHolder != _unitController)
			{
				return;
			}

			if (skill.Trigger.TriggerType != SkillTriggerType.StartOfTurn)
			{
				return;
			}

			_trackEffectEvent = true;

			_view.Trigger(skill);
		}

		private void OnEffectEventProcessingFinished(EffectEvent effectEvent)
		{
			if (!_trackEffectEvent)
			{
				return;
			}

			_trackEffectEvent = false;

			Skill skill = effectEvent.TargetAdditionalInfo.Skill;
			// After the skill fires, the counter is set straight to the trigger's Amount, without
			// the minus one applied in the turn-based updates.
			int remainingTurnCount = skill.Trigger.Amount;
			_view.SetRemainingTurns(skill, remainingTurnCount);
		}
	}
}
