/*
 * Replays a battle's message history after a reconnect. Parse sorts each message by its exact
 * type. Actor changes, card casts and stone matches go into a queue of acts, and effect targets go
 * into a list that GetEffectTarget later hands out. NextAction replays the acts one at a time, but
 * only while the state is Idle, no card is being cast and no effects run. It is triggered when the
 * state turns Idle, when effects end, when a replayed card disappears, or one fixed update after
 * some actor changes. When the queue empties, CompleteReconnect unsubscribes and raises Complete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static Minonix.Client.Battle.BattleField;
using Minonix.Client.Battle.Effects;
using Minonix.Client.Battle.Players.Domain;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Assets.Scripts.Common;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Battle.Players
{
	public class ReconnectHandler
	{
		/// <summary>
		/// Base of the queued replay acts; Type selects the handler in _actionHandlers.
		/// </summary>
		private class OpponentAct
		{
			public enum OpponentActionType
			{
				CastCard,
				SwapStone,
				ActorChanged
			}

			public readonly OpponentActionType Type;

			public OpponentAct(OpponentActionType actionType)
			{
				Type = actionType;
			}
		}

		private class CastCardAct : OpponentAct
		{
			public readonly ObjectId CardId;
			/// <summary>
			/// Filled from the message's Id and hides the inherited Type; code holding an
			/// OpponentAct reference, such as NextAction, still reads the action type.
			/// </summary>
			public readonly int Type;
			public readonly int Index;

			public CastCardAct(ObjectId cardId, int type, int index) : base(OpponentActionType.CastCard)
			{
				CardId = cardId;
				Type = type;
				Index = index;
			}
		}

		private class ChangeActorAct : OpponentAct
		{
			public readonly PvpActorChanged PvpActorChanged;

			public ChangeActorAct(PvpActorChanged pvpActorChanged) : base(OpponentActionType.ActorChanged)
			{
				PvpActorChanged = pvpActorChanged;
			}
		}

		private class SwapStoneAct : OpponentAct
		{
			public readonly GridPosition Src;
			public readonly GridPosition Dest;

			public SwapStoneAct(GridPosition src, GridPosition dest) : base(OpponentActionType.SwapStone)
			{
				Src = src;
				Dest = dest;
			}
		}

		public Action Complete;
		private readonly IBattleManager _battleManager;
		private readonly IEffectManager _effectManager;

		/// <summary>
		/// Effect targets from the history, consumed one by one by GetEffectTarget.
		/// </summary>
		private readonly List<NetworkEffectTarget> _effectTargets;
		private readonly Queue<OpponentAct> _opponentActions;
		private readonly Dictionary<OpponentAct.OpponentActionType, Action<OpponentAct>> _actionHandlers;

		/// <summary>
		/// _cardCasting blocks NextAction between throwing a replayed card and its disappear or
		/// hide event. _effects follows BeginEffects and EndEffects. _waitEffectToAction makes
		/// EndEffects resume the replay, and _reconnectComplete stops all further replay.
		/// </summary>
		private bool _cardCasting;
		private bool _nextAction;
		private bool _effects;
		private bool _waitEffectToAction;
		private bool _reconnectComplete;

		private BattleGame _battleGame;

		private Dictionary<System.Type, Action<Message>> _messageReconnectInput;

		/// <summary>
		/// The cast being replayed, kept so that GetCastCardIndex can report its hand index.
		/// </summary>
		private CastCardAct _currentCastCard;

		private DateTime _timeStart;

		public ReconnectHandler(IEffectManager effectManager, 
								BattleGame battleGame)
		{
			_battleGame = battleGame;
			_effectManager = effectManager;
			_effectTargets = new List<NetworkEffectTarget>();
			_opponentActions = new Queue<OpponentAct>();

			_effectManager.BeginEffects += EffectManagerOnBeginEffects;
			_effectManager.EndEffects += EffectManagerOnEndEffects;
			// These three subscriptions drive the replay and are removed by Dispose once the
			// reconnect completes.
			BattleGame.Instance.StateChanged += InstanceOnStateChanged;

			_actionHandlers = new Dictionary<OpponentAct.OpponentActionType, Action<OpponentAct>>
			{
				{OpponentAct.OpponentActionType.ActorChanged, NextActionActorChanged},
				{OpponentAct.OpponentActionType.SwapStone, NextActionSwapedStones},
				{OpponentAct.OpponentActionType.CastCard, NextActionCastCard}
			};

			_messageReconnectInput = new Dictionary<System.Type, Action<Message>>();
			_messageReconnectInput.Add(typeof(PvpActorChanged), OnActorChanged);
			_messageReconnectInput.Add(typeof(PvpCastEntity), OnEntityCasted);
			_messageReconnectInput.Add(typeof(PvpMatchStones), MatchStones);
			_messageReconnectInput.Add(typeof(PvpTargetEffect), OnEffectTargeted);
		}

		public void Parse(List<Message> history)
		{
			_timeStart = DateTime.UtcNow;
			// Parse only fills the queue and the list; the replay starts with the next NextAction
			// trigger.
			for (int i = 0; i < history.Count; i++)
			{
				System.Type type = history[i].GetType();
				// The lookup uses the exact runtime type, so a subclass of a registered message
				// type counts as unknown and is only logged.
				if (_messageReconnectInput.ContainsKey(type))
				{
					_messageReconnectInput[type].Invoke(history[i]);
				}
				else
				{
					Debug.LogError("Unknown message = " + type);
				}
			}
		}

		public int GetCastCardIndex(ObjectId cardId)
		{
			if (_currentCastCard.CardId == cardId)
			{
				return _currentCastCard.Index;
			}

			Debug.LogError("Uncorrect card casting " + cardId);
			return -1;
		}

		public bool ContainsActorChanged()
		{
			// True while any still-queued act is an actor change.
			return _opponentActions.FirstOrDefault(act => act.Type == OpponentAct.OpponentActionType.ActorChanged) != null;
		}

		private void EffectManagerOnEndEffects()
		{
			_effects = false;
			LogService.Log(this, LogType.Game, "End Effects "+_waitEffectToAction);
			// Resumes the replay that NextAction postponed because effects were running.
			if (_waitEffectToAction)
			{
				_waitEffectToAction = false;
				NextAction();
			}
		}

		private void EffectManagerOnBeginEffects()
		{
			LogService.Log(this, LogType.Game, "Begin Effects");
			_effects = true;
		}

		void InstanceOnStateChanged(BattleState battleState)
		{
			var currentPlayer = BattleGame.Instance.CurrentPlayer;
			LogService.Log(this, LogType.Game, "Battle state " + battleState +" Current player " + (currentPlayer != null? currentPlayer.BattleFieldSide.ToString():string.Empty));
			if (battleState == BattleState.Idle)
			{
				NextAction();
			}
		}

		public void MatchStones(Message message)
		{
			var stones = message as PvpMatchStones;
			// The message's Y goes in as the first GridPosition argument and X as the second; for
			// example, PositionSrc X=2, Y=5 gives new GridPosition(5, 2).
			GridPosition src = new GridPosition(stones.PositionSrc.Y, stones.PositionSrc.X);
			GridPosition dest = new GridPosition(stones.PositionDst.Y, stones.PositionDst.X);
			_opponentActions.Enqueue(new SwapStoneAct(src, dest));
		}

		/// <summary>
		/// Finds the first recorded target of the given effect type whose CellIndex fits waitCell:
		/// true wants a cell index other than -1, and false wants exactly -1. The match is removed,
		/// so each recorded target is handed out only once, and null means none fits.
		/// </summary>
		public NetworkEffectTarget GetEffectTarget(EffectType effectType, bool waitCell = false)
		{
			for (int i = 0; i < _effectTargets.Count; i++)
			{
				if (_effectTargets[i].EffectType == effectType)
				{
					NetworkEffectTarget networkEffectTarget=null;
					if (waitCell)
					{
						if (_effectTargets[i].CellIndex!=-1)
						{
							networkEffectTarget = _effectTargets[i];
						}
					}
					else
					{
						if (_effectTargets[i].CellIndex == -1)
						{
							networkEffectTarget = _effectTargets[i];
						}
					}
					if (networkEffectTarget!=null)
					{
						_effectTargets.Remove(networkEffectTarget);
						return networkEffectTarget;
					}
				}
			}

			return null;
		}

		protected void Dispose()
		{
			BattleGame.Instance.StateChanged -= InstanceOnStateChanged;
			_effectManager.BeginEffects -= EffectManagerOnBeginEffects;
			_effectManager.EndEffects -= EffectManagerOnEndEffects;
		}

		private void OnActorChanged(Message message)
		{
			var actor = message as PvpActorChanged;
			_opponentActions.Enqueue(new ChangeActorAct(actor));
		}

		private void OnEffectTargeted(Message message)
		{
			var pvpTargetEffect = message as PvpTargetEffect;
			NetworkEffectTarget effectTarget = new NetworkEffectTarget(pvpTargetEffect.EffectType,pvpTargetEffect.UnitIndex,pvpTargetEffect.CellIndex,pvpTargetEffect.Succeed);
			_effectTargets.Add(effectTarget);
		}

		private void OnEntityCasted(Message message)
		{
			var entity = message as PvpCastEntity;
			var cardAct = new CastCardAct(entity.CardId, entity.Id, entity.Index);
			_opponentActions.Enqueue(cardAct);
		}

		private void CastCard(CastCardAct castCardAct)
		{
			// Replays a cast by the current player: the card is found in hand by id, charged from
			// the mana pool amount of its colour, and thrown only if that makes it charged.
			var player = (PlayerController) _battleGame.CurrentPlayer;
			var card = player.HandCards.FirstOrDefault(baseCard => baseCard!= null && baseCard.GameCard.Id == castCardAct.CardId);
			if (card!=null)
			{
				_currentCastCard = castCardAct;
				card.SetCharge(player.PlayerContainerView.ManaPool.GetAmount(card.GameCard.Color));
				if (card.IsCharged)
				{
					// Both events lead to OnCardDisappear, which removes both subscriptions, so
					// whichever event comes first ends the cast.
					card.OnCardDisappear += OnCardDisappear;
					card.CardHideEvent += OnCardDisappear;
					_cardCasting = true;
					card.ThrowCard();
					// If this was the last act, the reconnect completes at once without waiting
					// for the card to disappear.
					if (_opponentActions.Count == 0)
					{
						CompleteReconnect();
					}
				}
				else
				{
					// On failure only a log is written; _cardCasting stays false and no NextAction
					// is called here, so the replay waits for another trigger.
					LogService.Error(this, LogType.Game, "Card is not charge");
				}
			}
			else
			{
				LogService.Error(this, LogType.Game, "Uncorrect card id = {0}", castCardAct.CardId);
			}
		}

		private void OnCardDisappear(BaseCard baseCard)
		{
			baseCard.OnCardDisappear -= OnCardDisappear;
			baseCard.CardHideEvent -= OnCardDisappear;
			_cardCasting = false;
			NextAction();
		}

		void NextAction()
		{
			if (_reconnectComplete)
			{
				return;
			}

			// All three conditions must hold before an act runs; the act's handler then starts a
			// game action whose later events call NextAction again.
			if (!_cardCasting && BattleGame.Instance.State == BattleState.Idle && !_effects)
			{
				if (_opponentActions.Count > 0)
				{
					_nextAction = false;
					if (!_effects)
					{
						var action = _opponentActions.Dequeue();
						_actionHandlers[action.Type].Invoke(action);
					}
					else
					{
						_waitEffectToAction = true;
					}
				}
				else
				{
					CompleteReconnect();
				}
			}
			else
			{
				// When blocked by effects, this flag lets EffectManagerOnEndEffects resume the
				// replay.
				if(_effects)
				{
					_waitEffectToAction = true;
				}
				LogService.Log(this, LogType.Game, "Failed Next Action (State = "+ BattleGame.Instance.State +") card casting = "+_cardCasting +" nextAction = "+_nextAction+" effects "+_effects);
			}
		}

		private void CompleteReconnect()
		{
			// Set first, so any NextAction arriving during or after completion returns at once.
			_reconnectComplete = true;
			Dispose();
			if (Complete != null)
			{
				Complete();
			}

			TimeSpan reconnectTimeSpan = DateTime.UtcNow - _timeStart;
			LogService.Log(this, LogType.Game, "Reconnect finish. Time reconnect = {0}",
				reconnectTimeSpan.TotalSeconds);
		}

		#region Action;

		private void NextActionCastCard(OpponentAct opponentAct)
		{
			var act = opponentAct as CastCardAct;
			LogService.Log(this, LogType.Game, "-----Action Cast Card");
			CastCard(act);
		}

		private void NextActionSwapedStones(OpponentAct opponentAct)
		{
			var act = opponentAct as SwapStoneAct;
			LogService.Log(this, LogType.Game, "-----Swap Stones Src = {0}, Dest = {1} ", act.Src, act.Dest);
			_battleGame.CurrentPlayer.SwapStone(act.Src, act.Dest);
		}
		private void NextActionActorChanged(OpponentAct opponentAct)
		{
			var act = opponentAct as ChangeActorAct;
			LogService.Log(this, LogType.Game, "----Actor Changed, Your turn = {0}", act.PvpActorChanged.YourTurn);

			// The current act is already dequeued, so RestoreFreeze is true only when another
			// actor change is still queued.
			if (_opponentActions.FirstOrDefault(o=>o is ChangeActorAct)!=null)
			{
				BattleGame.Instance.RestoreFreeze = true;
			}
			else
			{
				BattleGame.Instance.RestoreFreeze = false;
			}

			// The side is read before the change is applied; actorSide maps YourTurn to Left and
			// otherwise to Right.
			BattleFieldSide currentPlayerSide = BattleGame.Instance.CurrentPlayer.BattleFieldSide;
			BattleGame.Instance.BattleManagerOnActorChanged(act.PvpActorChanged);
			var actorSide = act.PvpActorChanged.YourTurn ? BattleFieldSide.Left : BattleFieldSide.Right;
			// When the new actor's side equals the side read before the change and the state is
			// already Idle, NextAction is scheduled one fixed update later instead of waiting for
			// a state-change event.
			if (actorSide == currentPlayerSide && BattleGame.Instance.State == BattleState.Idle)
			{
				MonoSingleton<GlobalCoroutineRunner>.Instance.StartCoroutine(WaitForNextAction());
			}
		}

		IEnumerator WaitForNextAction()
		{
			yield return new WaitForFixedUpdate();
			NextAction();
		}

		#endregion
	}
}
