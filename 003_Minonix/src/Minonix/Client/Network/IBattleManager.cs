/*
 * Runs the client side of a PvP battle: searching for an opponent, readiness, stone matches,
 * casting, effects, turns, revenge, restore and emotions. Each request takes one success and one
 * failure callback, typed by protocol message. Events report what the opponent or the server does
 * outside those requests. Compared with IBattleProxy, it takes GridPosition in MatchStones instead
 * of the protocol point type, and it adds the events and IsOpponentSearched. It is disposable.
 */
using System;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Core.Domain;
using Minonix.Client.Localization;
using Minonix.Client.Network.Proxy;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;

namespace Minonix.Client.Network
{
    public interface IBattleManager : IDisposable
    {
        /// <summary>
        /// Only a getter is exposed, so this search state changes only inside the implementation.
        /// </summary>
        bool IsOpponentSearched { get; }

        event Action<PvpSearchCompleted> SearchCompleted;
        event Action<PvpSearchTimedout> SearchTimeout;
        event Action<PvpBattleDrop> BattleDrop;
        event Action<PvpRevengeCanceled> PvpRevengeCanceled;
        event Action<PvpRevengeAsked> PvpRevengeAsked;
        /// <summary>
        /// Stone matches, casts and effect targets reported by events use the same argument shapes
        /// as the MatchStones, CastEntity and TargetEffect requests.
        /// </summary>
        event Action<GridPosition, GridPosition> StoneMatched;
        event Action<ObjectId, int, int> EntityCasted;
        event Action<bool, EffectType, int, int> EffectTargeted;

        event Action<PvpActorChanged> ActorChanged;
        event Action<int> EmotionalMessage;
        event Action OpponentGiveUp;

        /// <summary>
        /// The search is started for a given champion; isTutorial is passed through as given, since
        /// it has no default here.
        /// </summary>
        void BeginSearch(
            int championId,
            bool isTutorial,
            Action<BeginPvpSearchSuccess> succeed,
            Action<BeginPvpSearchFail> failed);

        void CancelSearch(Action<CancelPvpSearchSuccess> succeed, Action<CancelPvpSearchFail> failed);

        void Ready(Action<PvpBattleReadySuccess> succeed, Action<PvpBattleReadyFail> failed);

        /// <summary>
        /// The positions are board GridPosition values, unlike IBattleProxy.MatchStones, which
        /// takes protocol points.
        /// </summary>
        void MatchStones(
            GridPosition source,
            GridPosition destination,
            Action<PvpMatchStonesSuccess> succeed,
            Action<PvpMatchStonesFail> failed);

        void CastEntity(ObjectId id, int type, int index, Action<PvpCastEntitySuccess> succeed, Action<PvpCastEntityFail> failed);

        void TargetEffect(bool selected, EffectType EffectType, int unitIndex, int cellIndex, Action<PvpTargetEffectSuccess> succeed, Action<PvpTargetEffectFail> failed);

        void EndTurn(Action<PvpEndTurnSuccess> succeed, Action<PvpEndTurnFail> failed);

        /// <summary>
        /// Reports the result together with the enemy champion's remaining HP and the count of
        /// killed guardians.
        /// </summary>
        void FinishBattle(PvpFinishBattle.BattleResult result, int enemyChampionHpLeft, int killedGuardians, Action<PvpFinishBattleSuccess> succeed, Action<PvpFinishBattleFail> failed);

        void AskRevenge(Action<PvpAskRevengeSuccess> succeed, Action<PvpAskRevengeFail> failed);

        void AcceptRevenge(Action<PvpAcceptRevengeSuccess> succeed, Action<PvpAcceptRevengeFail> failed);

        void CancelRevenge(Action<PvpCancelRevengeSuccess> succeed, Action<PvpCancelRevengeFail> failed);

        /// <summary>
        /// RestorePvp and RestorePvpReplay are separate requests with their own success and fail
        /// message types.
        /// </summary>
        void RestorePvp(Action<RestorePvpSessionSuccess> succeed, Action<RestorePvpSessionFail> failed);

        void RestorePvpReplay(Action<RestorePvpReplaySuccess> succeed, Action<RestorePvpReplayFail> failed);

        void ShowEmotion(int emotionId, Action<PvpShowEmotionSuccess> succeed, Action<PvpShowEmotionFail> failed);

        void GiveUp(Action<PvpGiveUpSuccess> succeed, Action<PvpGiveUpFail> failed);
    }
}
