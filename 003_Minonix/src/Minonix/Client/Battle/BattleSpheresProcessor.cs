/*
 * Turns stone-board matches into per-unit heal and attack amounts for one side of the battlefield,
 * and reports scored matches to listeners. ProcessMatch is the entry point. A non-cascade match,
 * or a cascade match whose visible stones ComboValidator accepts, is appended to BaseMatches and
 * reported through MatchedStonesTrigger. Any other cascade match only increments
 * CascadeMatchesCount. In every case ProcessSpheres then recomputes unit amounts from the
 * accumulated BaseMatches and cascade count, so Reset must clear that shared state before an
 * unrelated sequence of matches.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Common.ModelsExt;
using Motor.Shared.Enums;
using UnityEngine;
using BattleFieldSide = Minonix.Client.Battle.Type.BattleFieldSide;
using Match = Minonix.Client.Battle.StoneBoard.Match;
using Logger = Minonix.Utils.Logger;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Battle
{
    public class BattleSpheresProcessor
    {
        /// <summary>
        /// Percentage added to the damage multiplier once BaseMatches holds more than one match,
        /// turning 100 into 115.
        /// </summary>
        public const int DoubleMatchBonus = 15;

        private Minonix.Client.Core.IApp _app;
        private Minonix.Client.Core.ISettings _settings;
        private BattleGame _battleGame;
        private IBattleField _battleField;
        private readonly List<Match> _baseMatches = new List<Match>();
        public event Action<Minonix.Client.Battle.Players.IPlayerController, StoneColorType, int> MatchedStonesTrigger;
        public int CascadeMatchesCount { get; private set; }
        public List<Match> BaseMatches { get { return _baseMatches; } }

        public BattleSpheresProcessor(Minonix.Client.Core.IApp app, Minonix.Client.Core.ISettings settings, BattleGame battleGame, IBattleField battleField)
        {
            _app = app;
            _settings = settings;
            _battleGame = battleGame;
            _battleField = battleField;
        }

        /// <summary>
        /// Visits the first three unit slots of the chosen side and skips empty ones. Heal matches
        /// only ever raise HealAmount. For other colors, a unit attacks only when a base match
        /// shares its color type, and the first such match in BaseMatches sets its element-count
        /// bonus.
        /// </summary>
        private void ProcessSpheres(StoneColor color, int count, GridPosition gridPosition, bool isLeftSide)
        {
            var sideModel = _battleField.GetSideModel(isLeftSide ? BattleFieldSide.Left : BattleFieldSide.Right);
            for (int i = 0; i < 3; i++)
            {
                var unit = sideModel.Units[i];
                if (unit == null) continue;
                var unitModel = unit.Model;
                if (color == StoneColor.Heal)
                {
                    // Heal is Rvv times the bonus for this match's count, and it is kept only if
                    // larger than the current amount, so a smaller later heal match never lowers
                    // it.
                    var newHealAmount = unitModel.Rvv * _settings.GetHealMatchBonus(count);
                    if (newHealAmount > unitModel.HealAmount)
                    {
                        unitModel.HealAmount = newHealAmount;
                        // A leader whose champion is a ClanGameChampion ends with zero heal
                        // whenever a larger value was computed.
                        if (unitModel.IsLeader && unitModel.GameChampion is Minonix.Client.Common.Models.ClanGameChampion)
                        {
                            unitModel.HealAmount = 0;
                        }
                    }
                }
                else
                {
                    // Frozen units get neither an attack amount nor a charge traveler.
                    if (unitModel.IsFrozen) continue;
                    var match = BaseMatches.Find(m =>
                    {
                        var matchColorType = m.Color.GetColorType();
                        return matchColorType.HasValue && matchColorType == unitModel.ColorType;
                    });
                    if (match == null) continue;
                    
                    #region damage

                    int countAtkBonus = this._settings.GetDamageMatchBonus(match.ElementCount);
                    int resAtkBonus = 0;
                    int doubleAtkBonus = this.BaseMatches.Count > 1 ? BattleSpheresProcessor.DoubleMatchBonus : 0;
                    int cascadeAtkBonus = this._settings.GetCascadeBonus(this.CascadeMatchesCount);

                    // With CurrentAtk 200, countAtkBonus 100, two base matches (+15) and a cascade
                    // bonus of 10, the damage is 200 * 100 * 0.01 * 125 * 0.01 = 250.
                    double damage = unitModel.CurrentAtk * (countAtkBonus + resAtkBonus) * 0.01 * (100 + doubleAtkBonus + cascadeAtkBonus) * 0.01;
                    unitModel.AttackAmount = damage;
                    #endregion

                    // The traveler starts at half the unit's view height above its transform, with
                    // z forced to -5; its callback plays this unit's charge effect.
                    var traverStartPosition = unit.Transform.position + new Vector3(0, unit.View.Height * .5f, 0);
                    traverStartPosition.z = -5;
                    _battleGame.View.CreateChargeTraveler(unitModel.GameUnit.Color, gridPosition, traverStartPosition, () =>
                      {
                          unit.View.ShowChargeEffect();
                      });
                }
            }
            
        }

        public void ProcessMatch(Match match, bool isCascade, BattleFieldSide playerSide)
        {
            var isLeftSide = playerSide == BattleFieldSide.Left;
            if (!isCascade)
            {
                BaseMatches.Add(match);
                InvokeMatchedStonesTrigger();
            }
            else
            {
                bool containCombo = false;

                int visibleStoneCount = 0;
                // Counting stops at three visible stones, because only whether at least three are
                // visible matters.
                for (int i = 0; i < match.Stones.Length; i++)
                {
                    if (match.Stones[i].Model.IsVisible)
                    {
                        visibleStoneCount++;
                        if (visibleStoneCount >= 3)
                        {
                            break;
                        }
                    }
                }

                if (visibleStoneCount >= 3)
                {
                    // Only visible stones are passed to ComboValidator.
                    var matchStones = Array.FindAll(match.Stones, s => s.Model.IsVisible);
                    if (ComboValidator.IsContainsCombo(matchStones))
                    {
                        containCombo = true;
                    }
                }

                if (containCombo)
                {
                    BaseMatches.Add(match);
                    InvokeMatchedStonesTrigger();
                }
                else
                {
                    CascadeMatchesCount++;
                }
            }
            // The middle stone's grid position is where the charge travelers start, so a length of
            // 5 or 4 both give index 2.
            var centerIndex = match.Stones.Length / 2;
            ProcessSpheres(match.Color, match.ElementCount, match.Stones[centerIndex].Position, isLeftSide);
        }

        public void Reset()
        {
            BaseMatches.Clear();
            CascadeMatchesCount = 0;
        }
      
        private void InvokeMatchedStonesTrigger()
        {
            // With no subscribers, nothing is computed.
            if (MatchedStonesTrigger == null || BaseMatches.Count == 0) return;
            var match = BaseMatches[BaseMatches.Count - 1];
            var stoneColor = match.Color;
            StoneColorType stoneColorType;
            // If the color cannot be converted, the error is logged and neither trigger call is
            // made.
            try
            {
                stoneColorType = stoneColor.GetStoneColorType();
            }
            catch (Exception e)
            {
                Logger.LogService.Error (this, LogType.StoneBoard, e.ToString ());
                return;
            }
            int exchangeType;
            exchangeType = match.ElementCount;
            var player = _battleGame.CurrentPlayer;
            // Fires twice with the current player and the match's element count: first for All,
            // then for the specific color type.
            MatchedStonesTrigger(player, StoneColorType.All, exchangeType);
            MatchedStonesTrigger(player, stoneColorType, exchangeType);
        }
       
    }

}
