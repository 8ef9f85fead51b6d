/*
 * Replays the remote opponent's moves, which arrive as battle manager events, strictly one at a
 * time. Swap, cast and actor-change notifications are queued as acts, and NextAction dispatches
 * the oldest through a handler table only when no card is being cast, the battle state is None and
 * no effects are running. Card disappearance, the end of awaited effects, a return to state None
 * and every newly queued act call NextAction again, so the queue drains as the board settles.
 * Effect target results bypass the queue and wait in a list until effect code takes them through
 * GetEffectTarget.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Battle.Card;
using Minonix.Client.Battle.Effects;
using Minonix.Client.Battle.Players.Domain;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.Type;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Players
{
    public class NetworkOpponentController : PlayerController
    {
        /// <summary>
        /// Each act stores its kind in Type, which NextAction uses as the key into _actionHandlers.
        /// Each subclass passes its own kind to this constructor, so the handlers' as-casts match.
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

            public CastCardAct(ObjectId cardId)
                : base(OpponentActionType.CastCard)
            {
                CardId = cardId;
            }
        }

        private class SwapStoneAct : OpponentAct
        {
            public readonly GridPosition Src;
            public readonly GridPosition Dest;

            public SwapStoneAct(GridPosition src, GridPosition dest)
                : base(OpponentActionType.SwapStone)
            {
                Src = src;
                Dest = dest;
            }
        }

        private class ChangeActorAct : OpponentAct
        {
            public readonly PvpActorChanged PvpActorChanged;

            public ChangeActorAct(PvpActorChanged pvpActorChanged)
                : base(OpponentActionType.ActorChanged)
            {
                PvpActorChanged = pvpActorChanged;
            }
        }

        /// <summary>
        /// Pause limit in seconds checked by ApplicationPause: a 61-second pause closes the session
        /// on resume, while a 59-second one does not.
        /// </summary>
        private const float TimeDisconnected = 60.0f;

        public event Action UpdateEffectTargetEvent;
        public event Action DiscardActiveCardsEvent;
        private readonly IBattleManager _battleManager;
        private readonly IEffectManager _effectManager;
        /// <summary>
        /// Server-reported effect targets, appended by BattleManagerOnEffectTargeted and removed
        /// one by one by GetEffectTarget.
        /// </summary>
        private readonly List<NetworkEffectTarget> _effectTargets;


        private readonly Queue<OpponentAct> _opponentActions;
        private readonly Dictionary<OpponentAct.OpponentActionType, Action<OpponentAct>> _actionHandlers;
        /// <summary>
        /// True from a charged card's ThrowCard until that card disappears or hides; while it is
        /// set, NextAction dispatches nothing.
        /// </summary>
        private bool _cardCasting;
        private bool _nextAction;
        /// <summary>
        /// _effects is true between BeginEffects and EndEffects. _waitEffectToAction records that
        /// NextAction was blocked by effects, so that EndEffects resumes the queue.
        /// </summary>
        private bool _effects;
        private bool _waitEffectToAction;
        /// <summary>
        /// UTC time of the last pause, compared on resume.
        /// </summary>
        private DateTime _timePause;

        public NetworkOpponentController(CardManager cardManager, IEffectManager effectManager)
            : base(cardManager)
        {
            _effectManager = effectManager;
            _effectTargets = new List<NetworkEffectTarget>();
            _opponentActions = new Queue<OpponentAct>();
            _battleManager = NetworkManager.Instance.BattleManager;
            _battleManager.StoneMatched += StoneSwapped;
            _battleManager.EntityCasted += BattleManagerOnEntityCasted;
            _battleManager.EffectTargeted += BattleManagerOnEffectTargeted;
            _battleManager.ActorChanged += BattleManagerOnActorChanged;
            _battleManager.OpponentGiveUp += OnOpponentGiveUp;
            _effectManager.BeginEffects += EffectManagerOnBeginEffects;
            _effectManager.EndEffects += EffectManagerOnEndEffects;
            BattleGame.Instance.StateChanged += InstanceOnStateChanged;
            _actionHandlers = new Dictionary<OpponentAct.OpponentActionType, Action<OpponentAct>>
            {
                { OpponentAct.OpponentActionType.ActorChanged, NextActionActorChanged },
                { OpponentAct.OpponentActionType.SwapStone, NextActionSwapedStones },
                { OpponentAct.OpponentActionType.CastCard, NextActionCastCard }
            };
        }

        /// <summary>
        /// On the opponent's turn its cards are shown but disabled; its moves come only through the
        /// queued acts.
        /// </summary>
        public override void PerformTurn()
        {
            ShowCards();
            DisableCards();
        }

        public override void EndTurn()
        {
            HideCards();
        }

        public override void DiscardActiveCards()
        {
            if (DiscardActiveCardsEvent != null)
            {
                DiscardActiveCardsEvent();
            }
        }

        /// <summary>
        /// The withApear argument is ignored, so opponent draws always pass false to OnDrawCard.
        /// </summary>
        public override void DrawCard(bool withApear)
        {
            OnDrawCard(false);
        }

        public void StoneSwapped(GridPosition src, GridPosition dest)
        {
            _opponentActions.Enqueue(new SwapStoneAct(src, dest));
            // A swap that arrives while a cast is still running clears the battlefield selection
            // unless RestoreFreeze is set. NextActionActorChanged sets that flag while further
            // actor changes wait in the queue.
            if (_cardCasting && !BattleGame.Instance.RestoreFreeze)
            {
                BattleGame.Instance.BattleField.DiscardSelection();
            }
            NextAction();
        }

        /// <summary>
        /// Returns and removes the first stored target of the given type whose cell matches the
        /// request: waitCell true wants a CellIndex other than -1, and false wants exactly -1.
        /// Example: with A (type X, cell -1) and B (type X, cell 4) stored, GetEffectTarget(X,
        /// true) returns B and leaves A. With no match it returns null.
        /// </summary>
        public NetworkEffectTarget GetEffectTarget(EffectType effectType, bool waitCell = false)
        {
            for (int i = 0; i < _effectTargets.Count; i++)
            {
                if (_effectTargets[i].EffectType != effectType)
                {
                    continue;
                }
                NetworkEffectTarget target = null;
                if (waitCell)
                {
                    if (_effectTargets[i].CellIndex != -1)
                    {
                        target = _effectTargets[i];
                    }
                }
                else if (_effectTargets[i].CellIndex == -1)
                {
                    target = _effectTargets[i];
                }
                if (target != null)
                {
                    _effectTargets.Remove(target);
                    return target;
                }
            }
            return null;
        }

        public override void ApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                _timePause = DateTime.UtcNow;
            }
            else if ((DateTime.UtcNow - _timePause).TotalSeconds > TimeDisconnected)
            {
                // Reached on resume when more than TimeDisconnected seconds have passed since the
                // recorded pause.
                NetworkManager.Instance.CloseSession(SessionClosed.ReasonClosed.SessionTimeout);
            }
        }

        protected override void OnDispose()
        {
            _battleManager.StoneMatched -= StoneSwapped;
            _battleManager.EntityCasted -= BattleManagerOnEntityCasted;
            _battleManager.EffectTargeted -= BattleManagerOnEffectTargeted;
            _battleManager.ActorChanged -= BattleManagerOnActorChanged;
            _effectManager.BeginEffects -= EffectManagerOnBeginEffects;
            _effectManager.EndEffects -= EffectManagerOnEndEffects;
            _battleManager.OpponentGiveUp -= OnOpponentGiveUp;
        }

        private void EffectManagerOnEndEffects()
        {
            _effects = false;
            LogService.Log(this, LogType.Game, "End Effects " + _waitEffectToAction);
            // Ending effects resumes the queue only if NextAction was blocked by them; otherwise
            // the next dispatch waits for another event.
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

        private void InstanceOnStateChanged(BattleState battleState)
        {
            var currentPlayer = BattleGame.Instance.CurrentPlayer;
            LogService.Log(this, LogType.Game, "Game state " + battleState + " Current player " + (currentPlayer != null ? currentPlayer.BattleFieldSide.ToString() : string.Empty));
            // A return to state None may unblock an act that NextAction refused earlier.
            if (battleState == BattleState.None)
            {
                NextAction();
            }
        }

        private void OnOpponentGiveUp()
        {
            BattleGame.Instance.FinishPvpBattle(true);
        }

        private void BattleManagerOnActorChanged(PvpActorChanged pvpActorChanged)
        {
            _opponentActions.Enqueue(new ChangeActorAct(pvpActorChanged));
            // Here the selection is cleared only when the change hands the turn to the local
            // player.
            if (_cardCasting && pvpActorChanged.YourTurn && !BattleGame.Instance.RestoreFreeze)
            {
                BattleGame.Instance.BattleField.DiscardSelection();
            }
            NextAction();
        }

        private void BattleManagerOnEffectTargeted(bool succeed, EffectType effectType, int unitIndex, int cellIndex)
        {
            // The target is stored before the event is raised, so subscribers can already take it
            // through GetEffectTarget.
            var target = new NetworkEffectTarget(effectType, unitIndex, cellIndex, succeed);
            _effectTargets.Add(target);

            if (UpdateEffectTargetEvent != null)
            {
                UpdateEffectTargetEvent();
            }
        }

        private void BattleManagerOnEntityCasted(ObjectId id, int type, int index)
        {
            // Only the id is queued; the type and index arguments are not used.
            // UpdateEffectTargetEvent is raised before the act is attempted.
            var castCardAct = new CastCardAct(id);
            _opponentActions.Enqueue(castCardAct);
            if (UpdateEffectTargetEvent != null)
            {
                UpdateEffectTargetEvent();
            }
            NextAction();
        }

        private void CastCard(CastCardAct castCardAct)
        {
            // The card is looked up by id among the non-null hand cards. If none matches, or if
            // the card is not charged, the act is consumed without setting _cardCasting, and the
            // queue moves on only when a later event calls NextAction.
            var card = HandCards.FirstOrDefault(baseCard => baseCard != null && baseCard.GameCard.Id == castCardAct.CardId);
            if (card != null)
            {
                // The card's charge is set from the mana pool amount of its colour before
                // IsCharged is checked.
                card.SetCharge(PlayerContainerView.ManaPool.GetAmount(card.GameCard.Color));
                if (card.IsCharged)
                {
                    card.ThrowCard();
                    _cardCasting = true;
                    // Both the disappear and the hide event route to OnCardDisappear, which
                    // detaches both. Whichever fires first ends the cast, so NextAction runs once.
                    card.OnCardDisappear += OnCardDisappear;
                    card.CardHideEvent += OnCardDisappear;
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

        private void NextAction()
        {
            // During a reconnect nothing is dispatched, and acts keep queueing until a later call
            // finds Reconnect false.
            if (BattleGame.Instance.Reconnect)
            {
                return;
            }
            if (!_cardCasting && BattleGame.Instance.State == BattleState.None && !_effects)
            {
                if (_opponentActions.Count > 0)
                {
                    _nextAction = false;
                    if (!_effects)
                    {
                        var opponentAct = _opponentActions.Dequeue();
                        // Each of the three act kinds has an entry in _actionHandlers, so the
                        // lookup cannot miss.
                        _actionHandlers[opponentAct.Type](opponentAct);
                    }
                    else
                    {
                        _waitEffectToAction = true;
                    }
                }
                else
                {
                    LogService.Log(this, LogType.Game, "Out of action");
                }
            }
            else
            {
                // Only a block by effects sets the wait flag. A block by casting is resumed by
                // OnCardDisappear, and a block by state is resumed by InstanceOnStateChanged.
                if (_effects)
                {
                    _waitEffectToAction = true;
                }
                LogService.Log(this, LogType.Game, "Failed Next Action (State = " + BattleGame.Instance.State + ") card casting = " + _cardCasting + " nextAction = " + _nextAction + " effects " + _effects);
            }
        }

        private void NextActionCastCard(OpponentAct opponentAct)
        {
            var castCardAct = opponentAct as CastCardAct;
            LogService.Log(this, LogType.Game, "-----Action Cast Card");
            CastCard(castCardAct);
        }

        private void NextActionSwapedStones(OpponentAct opponentAct)
        {
            var act = opponentAct as SwapStoneAct;
            LogService.Log(this, LogType.Game, "-----Swap Stones");
            SwapStone(act.Src, act.Dest);
        }

        private void NextActionActorChanged(OpponentAct opponentAct)
        {
            var act = opponentAct as ChangeActorAct;
            LogService.Log(this, LogType.Game, "----Actor Changed");
            // RestoreFreeze is set while another actor change is still queued behind this one,
            // which makes StoneSwapped and BattleManagerOnActorChanged skip clearing the
            // selection.
            if (_opponentActions.FirstOrDefault(act2 => act2 is ChangeActorAct) != null)
            {
                BattleGame.Instance.RestoreFreeze = true;
            }
            else
            {
                BattleGame.Instance.RestoreFreeze = false;
            }
            BattleGame.Instance.BattleManagerOnActorChanged(act.PvpActorChanged);
            // YourTurn maps to the Left side. If the current player is on that side after the
            // change and the state is None, the next act runs at once instead of waiting for
            // another event.
            BattleFieldSide side = act.PvpActorChanged.YourTurn ? BattleFieldSide.Left : BattleFieldSide.Right;
            if (side == BattleGame.Instance.CurrentPlayer.BattleFieldSide && BattleGame.Instance.State == BattleState.None)
            {
                NextAction();
            }
        }
    }
}
