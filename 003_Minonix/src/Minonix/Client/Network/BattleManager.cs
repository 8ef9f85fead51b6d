/*
 * Wraps one MotorClient for player-versus-player battles in both directions. Outgoing requests
 * (search, ready, stone matching, casting, turns, revenge, emotions, give-up) go to a BattleProxy
 * built over the same client. The caller's success and failure callbacks are passed along, and
 * this class never inspects them. Incoming battle messages are subscribed in the constructor and
 * re-raised as C# events, some unpacked into plain arguments. IsOpponentSearched is the only flag
 * the class maintains itself, and Dispose must be called to detach the handlers from the client.
 */
using System;
using Minonix.Client.Network.Proxy;
using Motor.Client.Network;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;
using GridPosition = Minonix.Client.Battle.StoneBoard.GridPosition;

namespace Minonix.Client.Network
{
    public sealed class BattleManager : IBattleManager, IDisposable
    {
        private readonly MotorClient _client;
        private readonly IBattleProxy _battleProxy;

        public BattleManager(MotorClient client)
        {
            _client = client;
            _battleProxy = new BattleProxy(_client);
            // Each handler subscribed here has a matching Unsubscribe in Dispose. A new message
            // type must be added in both places, or its handler stays registered with the client
            // after Dispose.
            _client.Subscribe<PvpSearchCompleted>(OnSearchCompleted);
            _client.Subscribe<PvpSearchTimedout>(OnSearchTimeout);
            _client.Subscribe<PvpActorChanged>(OnActorChanged);
            _client.Subscribe<PvpBattleDrop>(OnBattleDrop);
            _client.Subscribe<PvpMatchStones>(OnMatchStones);
            _client.Subscribe<PvpCastEntity>(OnCastEntity);
            _client.Subscribe<PvpTargetEffect>(OnTargetEffect);
            _client.Subscribe<PvpRevengeCanceled>(OnPvpRevengeCancelled);
            _client.Subscribe<PvpRevengeAsked>(OnRevengeAsked);
            _client.Subscribe<PvpShowEmotion>(OnShowEmotion);
            _client.Subscribe<PvpGiveUp>(OnGiveUp);
        }

        /// <summary>
        /// True only between a PvpSearchCompleted message and the next BeginSearch, CancelSearch,
        /// FinishBattle or search timeout, each of which resets it to false.
        /// </summary>
        public bool IsOpponentSearched { get; private set; }

        public event Action<PvpSearchCompleted> SearchCompleted;

        public event Action<PvpSearchTimedout> SearchTimeout;

        public event Action<PvpBattleDrop> BattleDrop;

        public event Action<PvpRevengeCanceled> PvpRevengeCanceled;

        public event Action<PvpRevengeAsked> PvpRevengeAsked;

        public event Action<PvpActorChanged> ActorChanged;

        public event Action<int> EmotionalMessage;

        public event Action<GridPosition, GridPosition> StoneMatched;

        public event Action<ObjectId, int, int> EntityCasted;

        public event Action<bool, EffectType, int, int> EffectTargeted;

        public event Action OpponentGiveUp;

        /// <summary>
        /// Detaches the eleven handlers registered in the constructor. The public events are not
        /// cleared here, so their subscribers stay attached to this object.
        /// </summary>
        public void Dispose()
        {
            _client.Unsubscribe<PvpSearchCompleted>(OnSearchCompleted);
            _client.Unsubscribe<PvpSearchTimedout>(OnSearchTimeout);
            _client.Unsubscribe<PvpActorChanged>(OnActorChanged);
            _client.Unsubscribe<PvpBattleDrop>(OnBattleDrop);
            _client.Unsubscribe<PvpMatchStones>(OnMatchStones);
            _client.Unsubscribe<PvpCastEntity>(OnCastEntity);
            _client.Unsubscribe<PvpTargetEffect>(OnTargetEffect);
            _client.Unsubscribe<PvpRevengeCanceled>(OnPvpRevengeCancelled);
            _client.Unsubscribe<PvpRevengeAsked>(OnRevengeAsked);
            _client.Unsubscribe<PvpShowEmotion>(OnShowEmotion);
            _client.Unsubscribe<PvpGiveUp>(OnGiveUp);
        }

        public void BeginSearch(int championId, bool isTutorial, Action<BeginPvpSearchSuccess> succeed,
            Action<BeginPvpSearchFail> failed)
        {
            // Cleared before the request goes out, so a flag left over from an earlier match does
            // not report the new search as already found. It becomes true again only when
            // PvpSearchCompleted arrives.
            IsOpponentSearched = false;
            _battleProxy.BeginSearch(championId, isTutorial, succeed, failed);
        }

        public void CancelSearch(Action<CancelPvpSearchSuccess> succeed, Action<CancelPvpSearchFail> failed)
        {
            IsOpponentSearched = false;
            _battleProxy.CancelSearch(succeed, failed);
        }

        public void Ready(Action<PvpBattleReadySuccess> succeed, Action<PvpBattleReadyFail> failed)
        {
            _battleProxy.Ready(succeed, failed);
        }

        public void MatchStones(GridPosition source, GridPosition destination, Action<PvpMatchStonesSuccess> succeed,
            Action<PvpMatchStonesFail> failed)
        {
            // The board column becomes X and the row becomes Y. For example, a stone at Row 3, Col
            // 1 is sent as X = 1, Y = 3, and OnMatchStones reverses this mapping for incoming
            // moves.
            var sourcePoint = new PvpMatchStones.Point {X = source.Col, Y = source.Row};
            var destinationPoint = new PvpMatchStones.Point {X = destination.Col, Y = destination.Row};
            _battleProxy.MatchStones(sourcePoint, destinationPoint, succeed, failed);
        }

        public void CastEntity(ObjectId id, int type, int index, Action<PvpCastEntitySuccess> succeed,
            Action<PvpCastEntityFail> failed)
        {
            _battleProxy.CastEntity(id, type, index, succeed, failed);
        }

        public void TargetEffect(bool selected, EffectType EffectType, int unitIndex, int cellIndex,
            Action<PvpTargetEffectSuccess> succeed, Action<PvpTargetEffectFail> failed)
        {
            _battleProxy.TargetEffect(selected, EffectType, unitIndex, cellIndex, succeed, failed);
        }

        public void EndTurn(Action<PvpEndTurnSuccess> succeed, Action<PvpEndTurnFail> failed)
        {
            _battleProxy.EndTurn(succeed, failed);
        }

        public void FinishBattle(PvpFinishBattle.BattleResult result, int enemyChampionHpLeft, int killedGuardians,
            Action<PvpFinishBattleSuccess> succeed, Action<PvpFinishBattleFail> failed)
        {
            IsOpponentSearched = false;
            _battleProxy.FinishBattle(result, enemyChampionHpLeft, killedGuardians, succeed, failed);
        }

        public void RestorePvp(Action<RestorePvpSessionSuccess> succeed, Action<RestorePvpSessionFail> failed)
        {
            _battleProxy.RestorePvp(succeed, failed);
        }

        public void RestorePvpReplay(Action<RestorePvpReplaySuccess> succeed, Action<RestorePvpReplayFail> failed)
        {
            _battleProxy.RestorePvpReplay(succeed, failed);
        }

        public void ShowEmotion(int emotionId, Action<PvpShowEmotionSuccess> succeed, Action<PvpShowEmotionFail> failed)
        {
            _battleProxy.ShowEmotion(emotionId, succeed, failed);
        }

        public void GiveUp(Action<PvpGiveUpSuccess> succeed, Action<PvpGiveUpFail> failed)
        {
            _battleProxy.GiveUp(succeed, failed);
        }

        /// <summary>
        /// The flag is set before SearchCompleted is raised, so a subscriber reading
        /// IsOpponentSearched already sees true.
        /// </summary>
        private void OnSearchCompleted(MotorClient client, PvpSearchCompleted message)
        {
            IsOpponentSearched = true;
            // Every handler below checks its event for null first, so a message with no subscriber
            // is dropped without error.
            if (SearchCompleted != null)
                SearchCompleted(message);
        }

        private void OnSearchTimeout(MotorClient client, PvpSearchTimedout message)
        {
            IsOpponentSearched = false;
            if (SearchTimeout != null)
                SearchTimeout(message);
        }

        private void OnBattleDrop(MotorClient client, PvpBattleDrop message)
        {
            if (BattleDrop != null)
                BattleDrop(message);
        }

        private void OnActorChanged(MotorClient client, PvpActorChanged message)
        {
            if (ActorChanged != null)
                ActorChanged(message);
        }

        private void OnMatchStones(MotorClient client, PvpMatchStones message)
        {
            // Each GridPosition is built with Y first and X second, reversing the X = Col, Y = Row
            // packing in MatchStones. An incoming point X = 1, Y = 3 is passed as (3, 1).
            if (StoneMatched != null)
                StoneMatched(new GridPosition(message.PositionSrc.Y, message.PositionSrc.X),
                    new GridPosition(message.PositionDst.Y, message.PositionDst.X));
        }

        private void OnCastEntity(MotorClient client, PvpCastEntity message)
        {
            // Card id, card type and index are passed in the same order that CastEntity sends id,
            // type and index.
            if (EntityCasted != null)
                EntityCasted(message.CardId, message.CardType, message.Index);
        }

        private void OnTargetEffect(MotorClient client, PvpTargetEffect message)
        {
            if (EffectTargeted != null)
                EffectTargeted(message.Succeed, message.EffectType, message.UnitIndex, message.CellIndex);
        }

        private void OnPvpRevengeCancelled(MotorClient sender, PvpRevengeCanceled message)
        {
            if (PvpRevengeCanceled != null)
                PvpRevengeCanceled(message);
        }

        private void OnRevengeAsked(MotorClient sender, PvpRevengeAsked message)
        {
            if (PvpRevengeAsked != null)
                PvpRevengeAsked(message);
        }

        /// <summary>
        /// The three revenge requests go through the proxy like the others. The matching incoming
        /// PvpRevengeAsked and PvpRevengeCanceled are raised by the handlers above.
        /// </summary>
        public void AskRevenge(Action<PvpAskRevengeSuccess> succeed, Action<PvpAskRevengeFail> failed)
        {
            _battleProxy.AskRevenge(succeed, failed);
        }

        public void AcceptRevenge(Action<PvpAcceptRevengeSuccess> succeed, Action<PvpAcceptRevengeFail> failed)
        {
            _battleProxy.AcceptRevenge(succeed, failed);
        }

        public void CancelRevenge(Action<PvpCancelRevengeSuccess> succeed, Action<PvpCancelRevengeFail> failed)
        {
            _battleProxy.CancelRevenge(succeed, failed);
        }

        private void OnShowEmotion(MotorClient sender, PvpShowEmotion message)
        {
            // Only the Emotion value is forwarded; the rest of the message is not passed on.
            if (EmotionalMessage != null)
                EmotionalMessage(message.Emotion);
        }

        private void OnGiveUp(MotorClient sender, PvpGiveUp message)
        {
            // The message content is not read, so subscribers receive only a parameterless signal.
            if (OpponentGiveUp != null)
                OpponentGiveUp();
        }
    }
}
