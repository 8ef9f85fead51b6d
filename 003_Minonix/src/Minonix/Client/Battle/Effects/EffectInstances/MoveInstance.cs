/*
 * Moves the target unit to a cell and picks that cell in one of four ways. On reconnect, a stored
 * network target is replayed. When the event's target side is Left, it waits for a CellSelected
 * pick and, in PvP, reports that pick to the server. For the right side in PvP, it waits for the
 * opponent's network target. Otherwise it moves to a random index at once. Complete runs once the
 * unit has moved, _wait marks a pending move, and each handler unsubscribes before acting.
 */
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Core;
using Minonix.Client.Network;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
	public sealed class MoveInstance : UnitEffectInstance<UnitInstanceParameters>
	{
		private IBattleField _battleField;
		/// <summary>
		/// True while a target is awaited. OnUpdateEffectTargetEvent acts only while it is set, and
		/// Move and OnDiscardActiveCardsEvent clear it.
		/// </summary>
		private bool _wait;
		private int _cellIndex = -1;

		public MoveInstance(IBattleField battleField, UnitInstanceParameters parameters,
			IEffectAnimationManager effectAnimationManager)
			: base(parameters, effectAnimationManager)
		{
			_battleField = battleField;
		}

		public override EffectType[] SupportedEffectTypes => new[] {EffectType.Move};

		protected override void OnApply()
		{
			_wait = true;
			// Reconnect is checked before the side: the target comes from the reconnect handler
			// instead of live input.
			if (BattleGame.Instance.Reconnect)
			{
				ReconnectMove();
				return;
			}

			if (EffectEvent.TargetAdditionalInfo.BattleFieldSide == BattleFieldSide.Left)
			{
				// The handler is subscribed before the highlighting, and it removes itself on the
				// first selection, so one pick moves the unit once.
				_battleField.CellSelected += BattleFieldOnCellSelected;
				_battleField.HighlightFreeCells(Unit.Player.BattleFieldSide);
				_battleField.HighlightUnitCells(Unit.Player.BattleFieldSide,
					new System.Collections.Generic.List<IUnitController>());
			}
			else
			{
				if (Minonix.Client.Core.App.Instance.BattleSettings.BattleType == Minonix.Client.Battle.Domain.BattleType.Pvp)
				{
					_wait = true;
					PvpOpponentMove();
				}
				else
				{
					// An opponent outside PvP moves at once to a random index, and the effect
					// completes in the same call.
					_battleField.Move(Unit, BattleRandom.Instance.Next(0, 3));
					Complete();
				}
			}
		}

		/// <summary>
		/// Overridden with an empty body, so the base version does not run; completion relies on
		/// this class's own Complete calls.
		/// </summary>
		protected override void OnCompleteEffect() { }

		private void PvpOpponentMove()
		{
			// This cast requires the right-side player to be a NetworkOpponentController in PvP;
			// any other type throws InvalidCastException.
			var enemy = (NetworkOpponentController)
				_battleField.GetSideModel(BattleFieldSide.Right).Player;

			var moveTarget = enemy.GetEffectTarget(EffectType.Move, true);

			bool isMoved = Move(moveTarget);

			// If the opponent's target has not arrived yet, the effect waits for either a target
			// update or the opponent discarding active cards, whichever fires first.
			if (!isMoved)
			{
				enemy.UpdateEffectTargetEvent += OnUpdateEffectTargetEvent;
				enemy.DiscardActiveCardsEvent += OnDiscardActiveCardsEvent;
			}
		}

		private void OnDiscardActiveCardsEvent()
		{
			// This is the fallback when no target comes: the unit moves to its own current index,
			// the highlights on both sides are cleared, and the effect completes. The soft cast
			// skips only the unsubscribing when the player is another type.
			var enemy = _battleField.GetSideModel(BattleFieldSide.Right).Player as NetworkOpponentController;
			if (enemy != null)
			{
				enemy.UpdateEffectTargetEvent -= OnUpdateEffectTargetEvent;
				enemy.DiscardActiveCardsEvent -= OnDiscardActiveCardsEvent;
			}

			_wait = false;
			_battleField.Move(Unit, _battleField.GetUnitIndex(Unit));
			_battleField.ClearCellHighlight(BattleFieldSide.Left);
			_battleField.ClearCellHighlight(BattleFieldSide.Right);
			Complete();
		}

		private bool Move(Minonix.Client.Battle.Players.Domain.NetworkEffectTarget effectTarget)
		{
			// With a target, the unit moves to its CellIndex and the method returns true. A null
			// target returns false so the caller picks the fallback.
			if (effectTarget != null)
			{
				_wait = false;
				_battleField.Move(Unit, effectTarget.CellIndex);
				Complete();
				_cellIndex = -1;
				return true;
			}

			return false;
		}

		private void ReconnectMove()
		{
			// Reconnect requires the preparator to be a PvpReconnectBattlePreparator. Otherwise
			// this is null and the next line throws NullReferenceException.
			var reconnectHandler =
				BattleGame.Instance.BattlePreparator as Game.Preparators.PvpReconnectBattlePreparator;
			var moveTarget =
				reconnectHandler.ReconnectHandler.GetEffectTarget(EffectType.Move, true);

			bool isMoved = Move(moveTarget);

			// With no stored target, the reconnect path keeps the unit in place through the same
			// fallback.
			if (!isMoved)
			{
				OnDiscardActiveCardsEvent();
			}
		}

		private void OnUpdateEffectTargetEvent()
		{
			var enemy = (NetworkOpponentController)
				_battleField.GetSideModel(BattleFieldSide.Right).Player;
			// Both handlers are removed first, so a later discard cannot finish this effect a
			// second time.
			enemy.UpdateEffectTargetEvent -= OnUpdateEffectTargetEvent;
			enemy.DiscardActiveCardsEvent -= OnDiscardActiveCardsEvent;

			if (_wait)
			{
				var moveTarget = enemy.GetEffectTarget(EffectType.Move, true);

				bool isMoved = Move(moveTarget);
				// An update that still has no move target ends the wait with the stay-in-place
				// fallback instead of subscribing again.
				if (!isMoved)
				{
					OnDiscardActiveCardsEvent();
				}
			}
		}

		private void BattleFieldOnCellSelected(int index)
		{
			// В коде в матче во всех Move-эффектах, когда указывается -2 — это позиция юнита
			// То есть, если такая цель, то ход на позицию проигрывающего юнита
			if (index == -2) 
				index = _battleField.GetUnitIndex(Unit);

			// Unsubscribing before the move means a further cell selection cannot move the unit
			// again.
			_battleField.CellSelected -= BattleFieldOnCellSelected;
			_battleField.Move(Unit, index);
			_battleField.ClearCellHighlight(BattleFieldSide.Left);
			_battleField.ClearCellHighlight(BattleFieldSide.Right);
			if (Minonix.Client.Core.App.Instance.BattleSettings.BattleType == Minonix.Client.Battle.Domain.BattleType.Pvp)
			{
				// In PvP, the chosen index is sent to the server after the -2 substitution. Both
				// callbacks ignore the reply, and Complete runs without waiting for it.
				NetworkManager.Instance.BattleManager.TargetEffect(
					true,
					EffectType.Move,
					-1,
					index,
					success => { },
					failed => { });
			}

			Complete();
		}
	}
}
