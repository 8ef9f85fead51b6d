/*
 * Fills a sequence of segment items one after another to show overall progress. Update starts one
 * item tween whenever _nextItemIndex differs from _currentItemIndex, and each tween's completion
 * callback moves _nextItemIndex on, so segments fill in order. Segments before ItemIndex are
 * filled completely; the ItemIndex segment gets the partial fill, after which OnCompleteAction is
 * invoked. Hide runs the same loop backwards, emptying segments down to item 0.
 */
using System;
using UnityEngine;
using Math = System.Math;

namespace Minonix.Client.Gui.Widgets.ProgressBar
{
    public class CircleProgressBar<T> : MonoBehaviour where T : CircleProgressBarItem
    {
        [SerializeField]
        private RectTransform _glowGameObject;

        [SerializeField]
        private float _changeTime = 0.1f;

        [SerializeField]
        protected T[] CircleProgressBarItems;

        private int _intervalsCount;

        protected int ItemIndex;
        private float _itemPercent;
        private bool _isHide;
        private int _currentItemIndex = -1;
        private int _nextItemIndex = -1;

        public bool WithAnim = true;

        public Action OnCompleteAction { get; set; }

        public virtual void Awake()
        {
            _intervalsCount = CircleProgressBarItems.Length;

            foreach (var item in CircleProgressBarItems)
            {
                item.ChangeTime = _changeTime;
                item.GlowGameObject = _glowGameObject;
            }

            SetActiveGlow(false);
        }

        public virtual void SetProgress(float value)
        {
            SetActiveGlow(true);

            // Value is a percentage of the whole bar. With 4 segments and a value of 60: 240 / 100
            // gives ItemIndex 2 and a fill of (240 % 100) / 100 = 0.4. With a value of 100: index
            // 4 is clamped to 3, and a remainder of 0 becomes a fill of 1, so the last segment is
            // full.
            int tempItemIndex = Mathf.FloorToInt(value * _intervalsCount / 100);
            ItemIndex = tempItemIndex < CircleProgressBarItems.Length ? tempItemIndex : CircleProgressBarItems.Length - 1;

            float tempItemPercent = (value * _intervalsCount) % 100 / 100f;
            _itemPercent = Math.Abs(tempItemPercent) <= 0 ? 1 : tempItemPercent;

            // Resetting to next 0 and current -1 makes the next Update restart the fill from item
            // 0.
            _nextItemIndex = 0;
            _currentItemIndex = -1;
        }

        /// <summary>
        /// This overload takes the segment fill as 0 to 1 and the target segment index directly.
        /// </summary>
        public virtual void SetProgress(float value, int currentItemIndex)
        {
            SetActiveGlow(true);

            ItemIndex = currentItemIndex;
            _itemPercent = value;

            _nextItemIndex = 0;
            _currentItemIndex = -1;
        }

        private void Update()
        {
            // While a tween is running the two indices are equal, so Update waits until the
            // completion callback changes _nextItemIndex.
            if (_nextItemIndex != _currentItemIndex)
            {
                _currentItemIndex = _nextItemIndex;

                if (_currentItemIndex == ItemIndex)
                {
                    CircleProgressBarItems[_currentItemIndex].SetProgress(_itemPercent, WithAnim);
                    // The glow stays visible after a normal fill and is turned off at the end of a
                    // hide; the hide flag is then cleared.
                    SetActiveGlow(!_isHide);
                    _isHide = false;

                    if (OnCompleteAction != null)
                    {
                        OnCompleteAction.Invoke();
                    }
                }
                else
                {
                    if (_isHide)
                    {
                        CircleProgressBarItems[_currentItemIndex].SetProgress(0, WithAnim, () => _nextItemIndex--);
                    }
                    else
                    {
                        CircleProgressBarItems[_currentItemIndex].SetProgress(1, WithAnim, () => _nextItemIndex++);
                    }
                }
            }
        }

        /// <summary>
        /// Starts emptying from the current segment, or from 0 if none is current. Setting current
        /// one above next forces Update to act. For example, with current 2 the segments empty 2,
        /// then 1, then 0, and segment 0 gets a fill of 0.
        /// </summary>
        public void Hide()
        {
            ItemIndex = 0;
            _itemPercent = 0;
            _isHide = true;
            _nextItemIndex = Math.Max(_currentItemIndex, 0);
            _currentItemIndex = _nextItemIndex + 1;
        }

        private void SetActiveGlow(bool active)
        {
            if (_glowGameObject != null)
            {
                _glowGameObject.gameObject.SetActive(active);
            }
        }
    }
}
