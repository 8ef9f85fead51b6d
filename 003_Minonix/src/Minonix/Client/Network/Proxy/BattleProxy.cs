/*
 * Turns each PvP action into a Motor protocol message and relays the typed reply to
 * caller-supplied callbacks. Every public method follows one pattern: build the request from its
 * arguments, then call Client.SendMessage with the success and fail reply types. The reply of the
 * success type goes to succeed and the fail type goes to failed, with the sender dropped. The
 * methods cover matchmaking, readiness, moves within a turn, finishing or giving up, revenge
 * rematches, restoring a session or replay, and emotions. This class enforces no order between
 * these calls, and it keeps no state beyond the client.
 */
using Motor.Client.Network;
using Motor.Client.Network.Dispatcher;
using Motor.Protocol.Messages;
using System;
using Motor.Shared;
using Motor.Shared.Enums;

namespace Minonix.Client.Network.Proxy
{
    public sealed class BattleProxy : NetworkProxy, IBattleProxy
    {
        /// <summary>
        /// Every method dereferences Client without a null check, so unlike AdProxy a missing
        /// client throws at the call instead of reporting a failure.
        /// </summary>
        public BattleProxy(MotorClient client): base(client)
        {
        }

        public void BeginSearch(int championId, bool isTutorial, Action<BeginPvpSearchSuccess> succeed, Action<BeginPvpSearchFail> failed)
        {
            // isTutorial becomes the Tutorial flag and championId becomes ChampionId; neither is
            // validated before sending.
            var request = new BeginPvpSearch
            {
                Tutorial = isTutorial,
                ChampionId = championId
            };

            // The lambdas discard the sender and forward only the message, so succeed and failed
            // must be non-null when the reply arrives.
            Client.SendMessage<BeginPvpSearchSuccess, BeginPvpSearchFail>(request,
                (MotorClient sender, BeginPvpSearchSuccess message) => 
                {
                    succeed.Invoke(message);
                }, 
                (MotorClient sender, BeginPvpSearchFail message) => 
                {
                    failed.Invoke(message);
                });
        }

        public void CancelSearch(Action<CancelPvpSearchSuccess> succeed, Action<CancelPvpSearchFail> failed)
        {
            // CancelPvpSearch carries no fields; the request type alone names the action.
            var request = new CancelPvpSearch();
            Client.SendMessage<CancelPvpSearchSuccess, CancelPvpSearchFail>(request,
                (MotorClient sender, CancelPvpSearchSuccess message) =>
                {
                    succeed.Invoke(message);
                },
                (MotorClient sender, CancelPvpSearchFail message) =>
                {
                    failed.Invoke(message);
                });
        }

        public void Ready(Action<PvpBattleReadySuccess> succeed, Action<PvpBattleReadyFail> failed)
        {
            // PvpBattleReady is sent empty, like the cancel request.
            var request = new PvpBattleReady();
            Client.SendMessage<PvpBattleReadySuccess, PvpBattleReadyFail>(request,
                (MotorClient sender, PvpBattleReadySuccess message) =>
                {
                    succeed.Invoke(message);
                },
                (MotorClient sender, PvpBattleReadyFail message) =>
                {
                    failed.Invoke(message);
                });
        }

        public void MatchStones(PvpMatchStones.Point source, PvpMatchStones.Point destination, Action<PvpMatchStonesSuccess> succeed, Action<PvpMatchStonesFail> failed)
        {
            // source maps to PositionSrc and destination to PositionDst; swapping the arguments
            // sends the move reversed.
            var request = new PvpMatchStones
            {
                PositionSrc = source,
                PositionDst = destination,
            };
            Client.SendMessage<PvpMatchStonesSuccess, PvpMatchStonesFail>(request,
                (MotorClient sender, PvpMatchStonesSuccess message) =>
                {
                    succeed.Invoke(message);
                },
                (MotorClient sender, PvpMatchStonesFail message) =>
                {
                    failed.Invoke(message);
                });
        }

        public void CastEntity(ObjectId id, int type, int index, Action<PvpCastEntitySuccess> succeed, Action<PvpCastEntityFail> failed)
        {
            // id becomes CardId, type CardType and index Index; type is a plain int, so no enum
            // check happens here.
            var request = new PvpCastEntity
            {
                CardId = id,
                CardType = type,
                Index = index
            };
            Client.SendMessage<PvpCastEntitySuccess, PvpCastEntityFail>(request,
                (MotorClient sender, PvpCastEntitySuccess message) =>
                {
                    succeed.Invoke(message);
                },
                (MotorClient sender, PvpCastEntityFail message) =>
                {
                    failed.Invoke(message);
                });
        }

        public void TargetEffect(bool selected, EffectType EffectType, int unitIndex, int cellIndex, Action<PvpTargetEffectSuccess> succeed, Action<PvpTargetEffectFail> failed)
        {
            // selected is sent in the Succeed field. The parameter named EffectType shadows the
            // type of that name, so EffectType inside this method means the argument.
            var request = new PvpTargetEffect
            {
                Succeed = selected,
                EffectType = EffectType,
                UnitIndex = unitIndex,
                CellIndex = cellIndex,
            };
            Client.SendMessage<PvpTargetEffectSuccess, PvpTargetEffectFail>(request,
                (MotorClient sender, PvpTargetEffectSuccess message) =>
                {
                    succeed.Invoke(message);
                },
                (MotorClient sender, PvpTargetEffectFail message) =>
                {
                    failed.Invoke(message);
                });
        }

        public void EndTurn(Action<PvpEndTurnSuccess> succeed, Action<PvpEndTurnFail> failed)
        {
            // PvpEndTurn carries no fields.
            var request = new PvpEndTurn();
            Client.SendMessage<PvpEndTurnSuccess, PvpEndTurnFail>(request,
                (MotorClient sender, PvpEndTurnSuccess message) =>
                {
                    succeed.Invoke(message);
                },
                (MotorClient sender, PvpEndTurnFail message) =>
                {
                    failed.Invoke(message);
                });
        }

        public void FinishBattle(PvpFinishBattle.BattleResult result, int enemyChampionHpLeft, int killedGuardians, Action<PvpFinishBattleSuccess> succeed, Action<PvpFinishBattleFail> failed)
        {
            // Sends the result, enemy champion HP left and killed guardians count as given; none
            // of the values is range-checked here.
            var request = new PvpFinishBattle
            {
                Result = result,
                EnemyChampionHpLeft = enemyChampionHpLeft,
                KilledGuardians = killedGuardians
            };
            Client.SendMessage<PvpFinishBattleSuccess, PvpFinishBattleFail>(request, 
                (MotorClient sender, PvpFinishBattleSuccess message) =>
                {
                    succeed.Invoke(message);
                }, 
                (MotorClient sender, PvpFinishBattleFail message) =>
                {
                    failed.Invoke(message);
                });
        }

        public void AskRevenge(Action<PvpAskRevengeSuccess> succeed, Action<PvpAskRevengeFail> failed)
        {
            // AskRevenge, AcceptRevenge and CancelRevenge each send an empty request, and this
            // class does not track whether an ask is pending.
            var request = new PvpAskRevenge();
            Client.SendMessage<PvpAskRevengeSuccess, PvpAskRevengeFail>(request, 
                (MotorClient sender, PvpAskRevengeSuccess message) =>
                {
                    succeed.Invoke(message);
                }, 
                (MotorClient sender, PvpAskRevengeFail message) =>
                {
                    failed.Invoke(message);
                });
        }

        public void AcceptRevenge(Action<PvpAcceptRevengeSuccess> succeed, Action<PvpAcceptRevengeFail> failed)
        {
            var request = new PvpAcceptRevenge();
            Client.SendMessage<PvpAcceptRevengeSuccess, PvpAcceptRevengeFail>(request,
                (MotorClient sender, PvpAcceptRevengeSuccess message) =>
                {
                    succeed.Invoke(message);
                },
                (MotorClient sender, PvpAcceptRevengeFail message) =>
                {
                    failed.Invoke(message);
                });
        }

        public void CancelRevenge(Action<PvpCancelRevengeSuccess> succeed, Action<PvpCancelRevengeFail> failed)
        {
            var request = new PvpCancelRevenge();
            Client.SendMessage<PvpCancelRevengeSuccess, PvpCancelRevengeFail>(request,
                (MotorClient sender, PvpCancelRevengeSuccess message) =>
                {
                    succeed.Invoke(message);
                },
                (MotorClient sender, PvpCancelRevengeFail message) =>
                {
                    failed.Invoke(message);
                });
        }

        public void RestorePvp(Action<RestorePvpSessionSuccess> succeed, Action<RestorePvpSessionFail> failed)
        {
            // RestorePvp and RestorePvpReplay send empty requests and keep nothing from the reply;
            // the succeed callback is its only consumer.
            var request = new RestorePvpSession();
            Client.SendMessage<RestorePvpSessionSuccess, RestorePvpSessionFail>(request, 
                (MotorClient sender, RestorePvpSessionSuccess message) =>
                {
                    succeed.Invoke(message);
                }, 
                (MotorClient sender, RestorePvpSessionFail message) =>
                {
                    failed.Invoke(message);
                });
        }

        public void RestorePvpReplay(Action<RestorePvpReplaySuccess> succeed, Action<RestorePvpReplayFail> failed)
        {
            var request = new RestorePvpReplay();
            Client.SendMessage<RestorePvpReplaySuccess, RestorePvpReplayFail>(request,
                (MotorClient sender, RestorePvpReplaySuccess message) =>
                {
                    succeed.Invoke(message);
                },
                (MotorClient sender, RestorePvpReplayFail message) =>
                {
                    failed.Invoke(message);
                });
        }

        public void ShowEmotion(int emotionId, Action<PvpShowEmotionSuccess> succeed, Action<PvpShowEmotionFail> failed)
        {
            // emotionId is copied into Emotion without checking.
            var request = new PvpShowEmotion { Emotion = emotionId };
            Client.SendMessage<PvpShowEmotionSuccess, PvpShowEmotionFail>(request,
                (MotorClient sender, PvpShowEmotionSuccess message) =>
                {
                    succeed.Invoke(message);
                },
                (MotorClient sender, PvpShowEmotionFail message) =>
                {
                    failed.Invoke(message);
                });
        }

        public void GiveUp(Action<PvpGiveUpSuccess> succeed, Action<PvpGiveUpFail> failed)
        {
            // Giving up is its own empty message, separate from FinishBattle and its result field.
            var request = new PvpGiveUp();
            Client.SendMessage<PvpGiveUpSuccess, PvpGiveUpFail>(request,
                (MotorClient sender, PvpGiveUpSuccess message) =>
                {
                    succeed.Invoke(message);
                },
                (MotorClient sender, PvpGiveUpFail message) =>
                {
                    failed.Invoke(message);
                });
        }
    }
}
