/*
 * Turns battle events into Trigger values and raises them through Triggered. It listens to the
 * battle's state, skipped-turn and end events, the static unit damage and death events, and the
 * opponent controller's EmotionSending. Card resolution is only watched once the battle first
 * reaches ActorChanged, which also fires BattleStart. Each event is classified by comparing the
 * unit's or card's side with the side passed in. Dispose removes every subscription, including the
 * card event.
 */
using System;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Model.Bot;

namespace Minonix.Client.Battle.Emotions.AI
{
    public class TriggerProxy : IDisposable
    {
        public event Action<Trigger> Triggered;

        private readonly BattleFieldSide _playerSide;
        private readonly IEmotionController _opponentController;
        private readonly BattleGame _battleGame;

        public TriggerProxy(BattleFieldSide playerSide, IEmotionController opponentController)
        {
            _playerSide = playerSide;
            _opponentController = opponentController;
            _battleGame = BattleGame.Instance;
            // Serves as the start signal; the handler removes itself on the first ActorChanged.
            _battleGame.StateChanged += OnGameStart;
            _battleGame.OnTurnSkipped += OnTurnSkipped;
            _battleGame.OnBattleEnd += OnBattleEnd;
            // These UnitController events are static, so they report units of both sides; Dispose
            // must remove them or this proxy keeps receiving them.
            UnitController.DamageReceived += OnUnitDamageReceived;
            UnitController.Dying += OnUnitDying;
            _opponentController.EmotionSending += OnOpponentEmotionSending;
        }

        public void Dispose()
        {
            _battleGame.StateChanged -= OnGameStart;
            _battleGame.OnTurnSkipped -= OnTurnSkipped;
            _battleGame.OnBattleEnd -= OnBattleEnd;
            // Removing a handler that was never added has no effect on a C# event, so this line
            // also holds when ActorChanged never came.
            _battleGame.CardManager.CardResolvedEvent -= OnCardResolved;
            UnitController.DamageReceived -= OnUnitDamageReceived;
            UnitController.Dying -= OnUnitDying;
            _opponentController.EmotionSending -= OnOpponentEmotionSending;
        }

        private void InvokeTrigger(Trigger trigger)
        {
            LogService.Log(this, LogType.Emotions, "FIRING TRIGGER: {0}", trigger);
            if (Triggered != null)
            {
                Triggered(trigger);
            }
        }

        private void OnGameStart(BattleState state)
        {
            // Because the handler unsubscribes itself here, BattleStart fires at most once per
            // proxy, and cards are only tracked from this point on.
            if (state == BattleState.ActorChanged)
            {
                _battleGame.StateChanged -= OnGameStart;
                _battleGame.CardManager.CardResolvedEvent += OnCardResolved;
                InvokeTrigger(Trigger.BattleStart);
            }
        }

        private void OnTurnSkipped(bool isLeftSide)
        {
            // == binds tighter than ^, so this is isLeftSide XOR (_playerSide is Left). Example:
            // with _playerSide Left, a skip on the right gives false ^ true = true and fires the
            // trigger, while a skip on the left gives true ^ true = false.
            if (isLeftSide ^ _playerSide == BattleFieldSide.Left)
            {
                InvokeTrigger(Trigger.PlayerSkipsTurn);
            }
        }

        private void OnBattleEnd(bool won)
        {
            InvokeTrigger(Trigger.BattleEnd);
        }

        private void OnCardResolved(BaseCard card)
        {
            // Only fully resolved cards from the other side count.
            if (card.Player.BattleFieldSide != _playerSide && card.IsResolved)
            {
                InvokeTrigger(Trigger.OpponentCardPlayed);
            }
        }

        private void OnUnitDamageReceived(UnitController unitController)
        {
            // Only damage to leaders counts; damage to other units is ignored.
            if (!unitController.Model.IsLeader)
            {
                return;
            }

            var side = unitController.Player.BattleFieldSide;
            InvokeTrigger(_playerSide == side ? Trigger.LeaderReceivesDamage : Trigger.OpponentLeaderReceivesDamage);
        }

        private void OnUnitDying(UnitController unitController)
        {
            // The reverse of the damage rule: leader deaths are ignored and any other unit that
            // dies counts as a companion.
            if (unitController.Model.IsLeader)
            {
                return;
            }

            var side = unitController.Player.BattleFieldSide;
            InvokeTrigger(_playerSide == side ? Trigger.CompanionDies : Trigger.OpponentCompanionDies);
        }

        private void OnOpponentEmotionSending(int emotionId)
        {
            // Ids outside the Emotion enum are logged and dropped before the cast.
            if(!Enum.IsDefined(typeof(Emotion), emotionId))
            {
                LogService.Warning(this, LogType.None, "unsupported emotion id: {0}", emotionId);
                return;
            }

            var emotion = (Emotion)emotionId;

            // Each listed Emotion maps to its matching opponent trigger; defined values without a
            // case are logged and raise nothing.
            switch (emotion)
            {
                case Emotion.Angry:
                    InvokeTrigger(Trigger.OpponentTriggersAngry);
                    break;
                case Emotion.Laugh:
                    InvokeTrigger(Trigger.OpponentTriggersLaugh);
                    break;
                case Emotion.Sad:
                    InvokeTrigger(Trigger.OpponentTriggersSad);
                    break;
                case Emotion.GoodJob:
                    InvokeTrigger(Trigger.OpponentTriggersGoodJob);
                    break;
                case Emotion.Greetings:
                    InvokeTrigger(Trigger.OpponentTriggersGreetings);
                    break;
                case Emotion.WellPlayed:
                    InvokeTrigger(Trigger.OpponentTriggersWellPlayed);
                    break;
                case Emotion.Wow:
                    InvokeTrigger(Trigger.OpponentTriggersWow);
                    break;
                case Emotion.Thanks:
                    InvokeTrigger(Trigger.OpponentTriggersThanks);
                    break;
                case Emotion.Oops:
                    InvokeTrigger(Trigger.OpponentTriggersOops);
                    break;
                case Emotion.GoodGame:
                    InvokeTrigger(Trigger.OpponentTriggersGoodGame);
                    break;
                default:
                    LogService.Warning(this, LogType.Emotions, "unsupported emotion: {0}", emotion);
                    return;
            }
        }
    }
}
