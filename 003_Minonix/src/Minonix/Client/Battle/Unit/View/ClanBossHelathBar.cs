/*
 * Draws a boss health bar split into blocks of one percent of max HP. The common bar shows total
 * health, the current bar shows what is left of the active block, and the next bar beneath it is
 * tinted with the following color. Damage passed in through OnUpdateValue collects as a pending
 * amount, and UpdateVisual starts a chain of tweens that drains it one block at a time.
 * OnInitalize must run before OnInitializeValue, because it sets the block size that both use.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Minonix.Client.Battle.Unit.View
{
    public class ClanBossHelathBar : HealthBar
    {
        /// <summary>
        /// Threshold below which a value counts as empty; it is also the fraction of max HP that
        /// makes up one block.
        /// </summary>
        private const float PercentStep = 0.01f;

        /// <summary>
        /// True while a tween chain runs, so UpdateVisual does not start a second chain.
        /// </summary>
        private bool _animation;
        private float _blockContainsHealth;
        private float _blockCurrentHealth;
        /// <summary>
        /// Damage already received but not yet shown on the current bar.
        /// </summary>
        private float _damageToPlay;

        [SerializeField]
        private tk2dUIProgressBar _commonProgressBar;

        [SerializeField]
        private tk2dUIProgressBar _currentProgressBar;

        [SerializeField]
        private tk2dUIProgressBar _nextProgressBar;

        [SerializeField]
        private Color32[] _defaultColors;
        
        private LinkedList<Color32> _colors;
        private LinkedListNode<Color32> _currentColor;
        /// <summary>
        /// A value of -1 means no HP has been recorded yet.
        /// </summary>
        private int _lastData = -1;
        
        public override void UpdateVisual()
        {
            _commonProgressBar.Value = Percent;

            if (!_animation)
            {
                ContinuePlayAnimation();
            }
        }

        public void ContinuePlayAnimation()
        {
            _animation = true;
            // Example: with a block of 100, 50 left in it and 130 pending, this gives -80, so the
            // block tweens to empty and 80 stays pending for the next pass.
            float value = _blockCurrentHealth - _damageToPlay;
            float currentValue = 0;

            if (value <= PercentStep)
            {
                currentValue = 0;
                _damageToPlay -= _blockCurrentHealth;
                _blockCurrentHealth = _blockContainsHealth;
            }
            else
            {
                _blockCurrentHealth = value;
                currentValue = _blockCurrentHealth / _blockContainsHealth;
                _damageToPlay = 0;
            }
            
            Go.to(_currentProgressBar, AnimationTime, new GoTweenConfig().floatProp("Value", currentValue).setEaseType(GoEaseType.Linear).onComplete(tween =>
            {
                // An emptied block switches color and refills, or stays empty once the boss has no
                // HP left.
                if (_currentProgressBar.Value <= PercentStep)
                {
                    SwitchColor();
                    _currentProgressBar.Value = CurrentValue >= 0.01 ? 1 : 0;
                }

                // Calls itself until the pending damage falls below the threshold or the boss
                // reaches zero HP.
                if (_damageToPlay >= PercentStep && CurrentValue >= PercentStep)
                {
                    ContinuePlayAnimation();
                }
                else
                {
                    _animation = false;
                }
            }));
        }

        protected override void OnDispose()
        {
        }

        protected override void OnInitalize(IUnitController unitController)
        {
            var hp = BattleGame.Instance.View.TopPanel.ColorDamageButton;
            hp.gameObject.SetActive(false);
            // Example: 10000 max HP gives blocks of 100.
            _blockContainsHealth = MaxValue * PercentStep;
            _blockCurrentHealth = _blockContainsHealth;
            
            transform.position = hp.transform.position;
            transform.position += new Vector3(0,0,8.46f);
        }

        protected override void OnInitializeValue()
        {
            _lastData = CurrentValue;
            _commonProgressBar.Value = Percent;
            // Example: 2550 HP with blocks of 100 gives 25 full blocks and 50 left over, so the
            // bar shows 0.5. At exactly 2500 the remainder is 0, and the block is shown full.
            var block = (int) (_lastData / _blockContainsHealth);
            _blockCurrentHealth = _lastData - (int)(block * _blockContainsHealth);

            if (_blockCurrentHealth < 0.001f)
            {
                _blockCurrentHealth = _blockContainsHealth;
            }
            
            _currentProgressBar.Value = _blockCurrentHealth / _blockContainsHealth;
        }

        protected override void OnUpdateValue()
        {
            if (_lastData == -1)
            {
                _lastData = CurrentValue;
            }
            else
            {
                // Difference from the last recorded HP, so a rise in HP lowers the pending amount.
                _damageToPlay += _lastData - CurrentValue;
                _lastData = CurrentValue;
            }
        }

        private void Awake()
        {
            _colors = new LinkedList<Color32>();

            for (int i = 0; i < _defaultColors.Length; i++)
            {
                _colors.AddLast(_defaultColors[i]);
            }

            // Assumes at least one color is set, and applies the first one to the current bar
            // right away.
            _currentColor = _colors.First;

            SwitchColor();
        }

        private void SwitchColor()
        {
            _currentProgressBar.slicedSpriteBar.color = _currentColor.Value;
            _currentColor = _currentColor.Next ?? _colors.First;

            // In the last block, with less than a block of damage pending, nothing lies
            // underneath, so the next bar is hidden.
            if (CurrentValue <= _blockContainsHealth && _damageToPlay < _blockContainsHealth)
            {
                _nextProgressBar.Value = 0;
            }

            _nextProgressBar.slicedSpriteBar.color = _currentColor.Value;
        }
    }
}
