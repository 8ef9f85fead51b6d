/*
 * Prepares a clan boss battle in which the right side's champion is the boss. The boss is moved to
 * a dedicated position, given the health carried in the settings, and fitted with a skill cooldown
 * counter bar. When a side has no field units, every right-side unit slot is filled with that
 * champion. The battle log and timer are set up in OnStartBattle, the left side moves first, and
 * no loading statistic is sent.
 */
using System.Collections;
using Battle.Players.Factory;
using Minonix.Client.Battle.BattleFields;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Battle.Emotions;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Players.Domain;
using Minonix.Client.Battle.Players.Factory;
using Minonix.Client.Battle.Players.Factory.Cards;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit.Boss.SkillCooldownCounter;
using Minonix.Client.Common;
using Minonix.Client.Statistics.Events;
using System;
using UnityEngine;

namespace Minonix.Client.Battle.Game.Preparators
{
    public class ClanBossBattlePreparator : BattlePreparator
    {
        private readonly ClanBossBattleSettings _battleSettings;

        public ClanBossBattlePreparator(BattleGame battleGame, BattleGameModel model) : base(battleGame, model)
        {
            // Any settings type other than ClanBossBattleSettings throws.
            _battleSettings = App.BattleSettings as ClanBossBattleSettings;
            if (_battleSettings == null)
            {
                throw new Exception("Uncorrect battle settings, expected CampaignBattleSettigns");
            }

            CreateEmotionMenu();
            CreateEmotionAi();
        }

        protected override IPlayerFactory CreatePlayerFactory()
        {
            return new ClanBossPlayerFactory(_battleSettings, BattleGame.CardManager);
        }

        protected override ICardsFactory CreateCardsFactory()
        {
            return new ClanBossCardsFactory(App, _sendStatisticEventSignal);
        }

        protected override void SendStatisticsLoadingDone() { }

        protected override void OnStartBattle()
        {
            InitEmotion();
            _emotionView.SetMenuVisibility(false);

            if (App.UserInfo.BaseTutorialCompleted)
                CreateBattleLog();

            // The turn timer starts from the value held in the settings.
            BattleGame.View.Timer.SetTime(_battleSettings.Timer);

            BattleGame.ChangeState(BattleState.ActorChanged, BattleFieldSide.Left);
        }

        /// <summary>
        /// Boss-only steps run after base.InitPlayer, which creates the champion synchronously, so
        /// the champion already exists here while the field units are still pending in their
        /// coroutine.
        /// </summary>
        protected override void InitPlayer(BattleFieldSide battleFieldSide, IPlayerController playerController)
        {
            base.InitPlayer(battleFieldSide, playerController);

            if (battleFieldSide == BattleFieldSide.Right)
            {
                MoveChampion();
                InitSkillCooldownCounter();
            }
        }

        /// <summary>
        /// Follows the base coroutine except for the case where FieldUnits is null.
        /// </summary>
        protected override IEnumerator CreateFieldUnit(float delay, PlayerCards playerCards, IPlayerController playerController)
        {
            yield return new WaitForSeconds(delay);

            // Without field units, every right-side unit slot references the right champion, so
            // code reading that side's Units array finds the boss in each slot. This branch always
            // writes the right side, whichever player's cards were passed.
            if (playerCards.FieldUnits == null)
            {
                var side = BattleGame.BattleField.GetSideModel(BattleFieldSide.Right);
                var champion = side.Champion;

                for (int i = 0; i < side.Units.Length; i++)
                {
                    side.Units[i] = champion;
                }
            }
            else
            {
                if (App.BattleSettings.BattleType == Domain.BattleType.Pvp || App.BattleSettings.BattleType == Domain.BattleType.PvpAi)
                {
                    if (playerController.BattleFieldSide == BattleFieldSide.Left)
                    {
                        BattleGame.BattleField.GetSideModel(BattleFieldSide.Left).Champion.View.TurnIdentifier.StartShortAnimation();
                        BattleGame.BattleField.GetSideModel(BattleFieldSide.Right).Champion.View.TurnIdentifier.StartShortAnimation();
                    }
                }

                for (int i = 0; i < playerCards.FieldUnits.Length; i++)
                {
                    if (playerCards.FieldUnits[i] != null)
                    {
                        BattleGame.BattleField.CreateUnit(playerCards.FieldUnits[i], playerController, i);
                    }
                }
            }
        }

        private void CreateEmotionAi()
        {
        }

        /// <summary>
        /// Rewrites unit position slot 3 on the right side: x is halved, y is kept and z becomes
        /// 19, so (4, 0, 10) becomes (2, 0, 19). The champion is placed there, then its local x is
        /// shifted by 1 and its local y set to 1.
        /// </summary>
        private void MoveChampion()
        {
            var side = BattleGame.BattleField.GetSideModel(BattleFieldSide.Right);

            var prev = side.UnitPositions[3];
            var pos = new Vector3(prev.x * 0.5f, prev.y, 19f);
            side.UnitPositions[3] = pos;

            side.Champion.Transform.position = pos;

            side.Champion.Transform.localPosition = new Vector3(side.Champion.Transform.localPosition.x + 1, 1, side.Champion.Transform.localPosition.z);

            // Model and health bar both start from the settings' current health, so they show the
            // same starting value.
            side.Champion.Model.InitHealth(_battleSettings.CurrentHealth);
            side.Champion.View.HealthBar.InitializeValue(_battleSettings.CurrentHealth);
        }

        /// <summary>
        /// The bar is parented to the champion with worldPositionStays false, so the local offset
        /// that follows is measured from the champion. The controller receives the champion, the
        /// game and the card manager's effect manager.
        /// </summary>
        private void InitSkillCooldownCounter()
        {
            var side = BattleGame.BattleField.GetSideModel(BattleFieldSide.Right);
            var champion = side.Champion;

            var prefab = HeroesAssetManager.Instance.GetAsset<CountersBarView>("DefaultResources/Prefabs/Battle/ClanBoss/SkillCooldownCounter/CountersBar.prefab");
            var countersBarView = UnityEngine.Object.Instantiate(prefab);
            
            countersBarView.transform.SetParent(champion.Transform, false);
            countersBarView.transform.localPosition = new Vector3(0, -0.8f, -5);

            var countersBarController = new CountersBarController(
                countersBarView,
                champion,
                BattleGame,
                BattleGame.Instance.CardManager.EffectManager);
        }
    }
}
