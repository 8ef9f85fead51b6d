/*
 * Sends PvP battle requests as protocol messages: search, ready, stone matching, casting, effect
 * targeting, turns, finishing, revenge, restore, emotions and giving up. Each method takes a
 * success callback and a failure callback, each typed by its own message class. Its method list
 * matches IBattleManager's, but it has no events or state. Stone positions are given in the
 * protocol point type.
 */
using System;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;
using CommonPoint = Motor.Protocol.Messages.PvpMatchStones.Point;

namespace Minonix.Client.Network.Proxy
{
    public interface IBattleProxy
    {
        void BeginSearch(
            int championId,
            bool isTutorial,
            Action<BeginPvpSearchSuccess> succeed,
            Action<BeginPvpSearchFail> failed);

        void CancelSearch(Action<CancelPvpSearchSuccess> succeed, Action<CancelPvpSearchFail> failed);

        void Ready(Action<PvpBattleReadySuccess> succeed, Action<PvpBattleReadyFail> failed);

        /// <summary>
        /// The source and destination are in protocol points, so board GridPosition values must be
        /// converted before this call.
        /// </summary>
        void MatchStones(CommonPoint source, CommonPoint destination, Action<PvpMatchStonesSuccess> succeed, Action<PvpMatchStonesFail> failed);

        /// <summary>
        /// The type and index are plain ints, so the callers and the server must agree on what they
        /// mean.
        /// </summary>
        void CastEntity(ObjectId id, int type, int index, Action<PvpCastEntitySuccess> succeed, Action<PvpCastEntityFail> failed);

        /// <summary>
        /// The flag, effect type, unit index and cell index are sent together for one targeting
        /// request.
        /// </summary>
        void TargetEffect(bool selected, EffectType EffectType, int unitIndex, int cellIndex, Action<PvpTargetEffectSuccess> succeed, Action<PvpTargetEffectFail> failed);

        void EndTurn(Action<PvpEndTurnSuccess> succeed, Action<PvpEndTurnFail> failed);

        /// <summary>
        /// The result value comes from the nested PvpFinishBattle.BattleResult type; the enemy's
        /// remaining HP and the killed guardian count go with it.
        /// </summary>
        void FinishBattle(PvpFinishBattle.BattleResult result, int enemyChampionHpLeft, int killedGuardians, Action<PvpFinishBattleSuccess> succeed, Action<PvpFinishBattleFail> failed);

        void AskRevenge(Action<PvpAskRevengeSuccess> succeed, Action<PvpAskRevengeFail> failed);

        /// <summary>
        /// The revenge flow has three separate requests: asking, accepting and cancelling.
        /// </summary>
        void AcceptRevenge(Action<PvpAcceptRevengeSuccess> succeed, Action<PvpAcceptRevengeFail> failed);

        void CancelRevenge(Action<PvpCancelRevengeSuccess> succeed, Action<PvpCancelRevengeFail> failed);

        void RestorePvp(Action<RestorePvpSessionSuccess> succeed, Action<RestorePvpSessionFail> failed);

        void RestorePvpReplay(Action<RestorePvpReplaySuccess> succeed, Action<RestorePvpReplayFail> failed);

        void ShowEmotion(int emotionId, Action<PvpShowEmotionSuccess> succeed, Action<PvpShowEmotionFail> failed);

        void GiveUp(Action<PvpGiveUpSuccess> succeed, Action<PvpGiveUpFail> failed);
    }
}
