/*
 * Plays the stat-gain animation on a panel of three paired stat texts, with attack, HP and Rvv at
 * indices 0 to 2. InitDataBeforeUpgrade fills the left texts with the current stats.
 * InitDataAfterUpgrade(GameUnit) then writes the gains into the right texts and shows them with
 * their arrows. Animate moves the left texts right and the right texts left by _moveTextDataStep.
 * Each tween's completion handler advances its own counter, so the left texts count up to old plus
 * gain while the right texts are hidden one by one. When every started count-up has ended,
 * OnCompleteAnimationAction runs, and OnDisable undoes the visual changes.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Common.ModelsExt;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Screens
{
    public class CardAfterUpgrade : MonoBehaviour
    {
        [SerializeField]
        private GuardianCardView _guardianCardView;

        [SerializeField] private GameObject _cardParticles;
        [SerializeField] private GameObject _newCardAnimation;

        [SerializeField] private LocalizedText _skillText;

        /// <summary>
        /// Captured in Awake from the first left and right text, so ResetAnimationChanges can undo
        /// the color swap made in OnCompleteMove.
        /// </summary>
        private Color _leftTextDefaultColor;
        private Color _rightTextDefaultColor;

        [SerializeField] private AnimationDurations _animationDurations;
        [SerializeField] private StatsSettings _statsSettings;
        private float _moveTextDataStep = 1;
        /// <summary>
        /// These counters choose the stat index that the next tween completion handles. Only
        /// ResetAnimationChanges sets them back to zero, so once they pass the array length, later
        /// completions do nothing.
        /// </summary>
        private int _leftMoveCounter;
        private int _rightMoveCounter;
        /// <summary>
        /// Holds the target of each left count-up that has started. Only its Count is read, as the
        /// number of EndValueChanged events to wait for.
        /// </summary>
        private List<int> _leftStatsIndex = new List<int>();
        private int _completeAnimationCounter;
        private int _stdTextSize = 74;
        private int _bigTextSize = 95;

        public Action OnCompleteAnimationAction { get; set; }

        /// <summary>
        /// Each gain is the new stat minus the left text's CurrentValue, so InitDataBeforeUpgrade
        /// must run first. For example, a shown Atk of 100 and newUnit.Atk of 120 store 20. Results
        /// are cast to int.
        /// </summary>
        public void InitDataAfterUpgrade(GameUnit newUnit)
        {
            SetActiveUpgrade(true);
            _statsSettings.RightStatsTexts[0].Value = (int)(newUnit.Atk - _statsSettings.LeftStatsTexts[0].CurrentValue);
            _statsSettings.RightStatsTexts[1].Value = (int)(newUnit.Hp - _statsSettings.LeftStatsTexts[1].CurrentValue);
            _statsSettings.RightStatsTexts[2].Value = (int)(newUnit.Rvv - _statsSettings.LeftStatsTexts[2].CurrentValue);
        }
        
        public void AnimateNewCard(GameUnit gameUnit)
        {
            _newCardAnimation.SetActive(true);
            _guardianCardView.Init(gameUnit);
        }

        /// <summary>
        /// This overload without a unit hides the right texts and arrows, leaving only the current
        /// stats visible.
        /// </summary>
        public void InitDataAfterUpgrade()
        {
            SetActiveUpgrade(false);
        }

        /// <summary>
        /// The level text shows Level + 1 only when the unit is not at max level; otherwise it
        /// keeps its previous text.
        /// </summary>
        public void InitDataBeforeUpgrade(GameUnit gameUnit)
        {
            _guardianCardView.Init(gameUnit);
            _skillText.UpdateValue("skill_" + gameUnit.InfoSkillId + "_desc");

            if(!gameUnit.IsMaxLevel(App.Instance.Settings.BaseWeightsSettings))
                _statsSettings.Level.text = (gameUnit.Level + 1).ToString();
            _statsSettings.LeftStatsTexts[0].CurrentValue = gameUnit.Atk;
            _statsSettings.LeftStatsTexts[0].TextMesh.text = gameUnit.Atk.ToString();
            _statsSettings.LeftStatsTexts[1].CurrentValue = gameUnit.Hp;
            _statsSettings.LeftStatsTexts[1].TextMesh.text = gameUnit.Hp.ToString();
            _statsSettings.LeftStatsTexts[2].CurrentValue = gameUnit.Rvv;
            _statsSettings.LeftStatsTexts[2].TextMesh.text = gameUnit.Rvv.ToString();
        }

        public void Animate()
        {
            _cardParticles.SetActive(true);
            // Layout groups are switched off first so they don't override the tweened local
            // positions. OnCompleteMoveRight turns each pair back on once its right text is
            // hidden.
            SetActiveHorizontalLayoutGroup(false);
            foreach (var statText in _statsSettings.LeftStatsTexts)
            {
                var statTransform = statText.transform;
                // The target x is built from the local position and applied as localPosition, so
                // the distance moved is _moveTextDataStep.
                Go.to(statTransform, _animationDurations.MoveLeftStat, new GoTweenConfig()
                    .localPosition(new Vector3(statTransform.localPosition.x + _moveTextDataStep, statTransform.localPosition.y, statTransform.localPosition.z))
                    .setEaseType(GoEaseType.Linear)
                    .onComplete(OnCompleteMove)
                );
            }

            foreach (var statText in _statsSettings.RightStatsTexts)
            {
                var statTransform = statText.transform;
                Go.to(statTransform, _animationDurations.MoveRightStat, new GoTweenConfig()
                    .localPosition(new Vector3(statTransform.localPosition.x - _moveTextDataStep, statTransform.localPosition.y, statTransform.localPosition.z))
                    .setEaseType(GoEaseType.Linear)
                    .onComplete(OnCompleteMoveRight)
                );
            }
        }

        private void Awake()
        {
            _leftTextDefaultColor = _statsSettings.LeftStatsTexts[0].Color;
            _rightTextDefaultColor = _statsSettings.RightStatsTexts[0].Color;
        }

        private void OnDisable()
        {
            ResetAnimationChanges();
        }

        /// <summary>
        /// The index comes from _leftMoveCounter, not from the finished tween, so completions are
        /// matched to stats in order. The left text takes the right text's color and the big font,
        /// then counts to its CurrentValue plus the right text's CurrentValue; for example, 100 and
        /// 20 give 120.
        /// </summary>
        private void OnCompleteMove(AbstractGoTween tween)
        {
            if (_statsSettings.RightStatsTexts.Length > _leftMoveCounter)
            {
                var value = _statsSettings.RightStatsTexts[_leftMoveCounter].CurrentValue;
                _statsSettings.LeftStatsTexts[_leftMoveCounter].Color = _rightTextDefaultColor;
                _statsSettings.LeftStatsTexts[_leftMoveCounter].EndValueChanged += OnEndLeftStatValueChanged;
                var result = (int)(_statsSettings.LeftStatsTexts[_leftMoveCounter].CurrentValue + value);
                _leftStatsIndex.Add(result);
                _statsSettings.LeftStatsTexts[_leftMoveCounter].Value = result;
                _statsSettings.LeftStatsTexts[_leftMoveCounter].TextMesh.fontSize = _bigTextSize;
                _leftMoveCounter++;
            }
        }

        /// <summary>
        /// Runs once per finished left count-up and removes its own subscription. It hides the
        /// arrow at the same position in order. When the finished count reaches the started count,
        /// it calls the action and resets; with no action set, the counter is not reset.
        /// </summary>
        private void OnEndLeftStatValueChanged(BaseDynamicText baseDynamicText)
        {
            baseDynamicText.EndValueChanged -= OnEndLeftStatValueChanged;
            if (_statsSettings.Arrows.Length > _completeAnimationCounter)
            {
                _statsSettings.Arrows[_completeAnimationCounter].SetActive(false);
            }
            _completeAnimationCounter++;

            if (_completeAnimationCounter >= _leftStatsIndex.Count && OnCompleteAnimationAction != null)
            {
                OnCompleteAnimationAction();
                _completeAnimationCounter = 0;
            }
        }

        /// <summary>
        /// Hides the next right text and re-enables that row's layout group, which then positions
        /// the row's remaining children again.
        /// </summary>
        private void OnCompleteMoveRight(AbstractGoTween tween)
        {
            if (_statsSettings.RightStatsTexts.Length > _rightMoveCounter)
            {
                _statsSettings.RightStatsTexts[_rightMoveCounter].gameObject.SetActive(false);
                _statsSettings.HorizontalLayoutGroupPairs[_rightMoveCounter].enabled = true;
                _rightMoveCounter++;
            }
        }

        private void SetActiveHorizontalLayoutGroup(bool flag)
        {
            foreach (var horizontalLayoutGroupPair in _statsSettings.HorizontalLayoutGroupPairs)
            {
                horizontalLayoutGroupPair.enabled = flag;
            }
        }

        private void SetActiveUpgrade(bool flag)
        {
            foreach (var statText in _statsSettings.RightStatsTexts)
            {
                statText.gameObject.SetActive(flag);
            }

            foreach (var statArrow in _statsSettings.Arrows)
            {
                statArrow.SetActive(flag);
            }
        }

        /// <summary>
        /// Undoes what Animate and the handlers changed: counters, particles, the new-card object,
        /// recorded targets, left colors and font sizes, right text and arrow visibility, and the
        /// layout groups.
        /// </summary>
        public void ResetAnimationChanges()
        {
            _leftMoveCounter = _rightMoveCounter = 0;
            _cardParticles.SetActive(false);
            _newCardAnimation.SetActive(false);
            _leftStatsIndex.Clear();

            foreach (var statText in _statsSettings.LeftStatsTexts)
            {
                statText.Color = _leftTextDefaultColor;
                statText.TextMesh.fontSize = _stdTextSize;
            }

            foreach (var statText in _statsSettings.RightStatsTexts)
            {
                statText.gameObject.SetActive(true);
            }

            foreach (var statArrow in _statsSettings.Arrows)
            {
                statArrow.SetActive(true);
            }
            SetActiveHorizontalLayoutGroup(true);
        }

        [Serializable]
        protected struct AnimationDurations
        {
            [Header("Durations")] 
            public float MoveLeftStat;

            public float MoveRightStat;

            public float DeactivateStat;
        }
        /// <summary>
        /// Every array here is indexed by stat position, so the left texts, right texts, arrows and
        /// layout groups must line up; indices 0 to 2 of both text arrays are read.
        /// </summary>
        [Serializable]
        protected struct StatsSettings
        {
            public Text Level;
            public HorizontalLayoutGroup[] HorizontalLayoutGroupPairs; 
            public DynamicUGuiText[] LeftStatsTexts; 
            public DynamicUGuiText[] RightStatsTexts; 
            public GameObject[] Arrows; 
        }
    }
}
