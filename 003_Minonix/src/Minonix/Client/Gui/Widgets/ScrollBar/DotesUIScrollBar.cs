/*
 * Extends tk2d's scrollbar with paging. The page count is ceil(content length / visible length);
 * with more than one page, the up and down buttons step the value by 1 / pageCount and a page
 * indicator is shown, otherwise both are hidden. The paging is recomputed at Start, on enable, and
 * on each scroll-area length change after Start.
 */
using System;
using Minonix.Client.Core;
using UnityEngine;

namespace Minonix.Client.Gui.Widgets.ScrollBar
{
    public class DotesUIScrollBar : tk2dUIScrollbar
    {
        [SerializeField]
        private PageIndicatorControl _pageIndicator;

        private float _scrollAreaContentLength;
        private float _scrollAreaVisibleLength;
        private float _currentPercent;
        private int _pageCount;
        private float _pageStep;
        private bool _isStarted;

        protected override void ScrollDownButtonDown()
        {
            Value += _pageStep;
        }

        protected override void ScrollUpButtonDown()
        {
            Value -= _pageStep;
        }

        private void Start()
        {
            CheckScroll();
            _isStarted = true;
        }

        private void CheckScroll()
        {
            // For example, a content length of 1000 and a visible length of 400 give 2.5, rounded
            // up to 3 pages, with a step of about 0.333.
            _pageCount = (int)Math.Ceiling(_scrollAreaContentLength / _scrollAreaVisibleLength);
            if (_pageCount > 1)
            {
                CalculateScrollData();
                SwitchButtons(true);
                PrepareIndicator();
            }
            else
            {
                SwitchButtons(false);
            }
        }

        private void PrepareIndicator()
        {
            _pageIndicator.SetPageCount(_pageCount);
            _pageIndicator.ScaleThis(0.55f);
        }

        private void CalculateScrollData()
        {
            buttonUpDownScrollDistance = _scrollAreaVisibleLength / _pageCount;
            _pageStep = 1f / _pageCount;
        }

        private void SwitchButtons(bool turner)
        {
            _pageIndicator.gameObject.SetActive(turner);
            upButton.gameObject.SetActive(turner);
            downButton.gameObject.SetActive(turner);

            if (turner)
            {
                // Removing the handlers before adding them keeps exactly one subscription each,
                // because CheckScroll can run many times.
                upButton.OnDown -= ScrollUpButtonDown;
                downButton.OnDown -= ScrollDownButtonDown;
                upButton.OnDown += ScrollUpButtonDown;
                downButton.OnDown += ScrollDownButtonDown;
            }
        }

        public override void SetScrollPercentWithoutEvent(float newScrollPercent)
        {
            base.SetScrollPercentWithoutEvent(newScrollPercent);
            // With 3 pages, a percent of 1 gives indicator 2, a percent of 0.67 gives round(2.01)
            // - 1 = 1, and a percent of 0 is clamped from -1 to 0.
            _pageIndicator.SelectedIndex = Math.Max(Utilites.RoundToInt(_pageCount * newScrollPercent) - 1, 0);
        }

        public override void OnChangeScrollableAreaLength(float contentLength, float visibleAreaLength)
        {
            _scrollAreaContentLength = contentLength;
            _scrollAreaVisibleLength = visibleAreaLength;

            // Before Start the lengths are only stored; Start performs the first CheckScroll with
            // them.
            if (_isStarted)
            {
                CheckScroll();
            }
        }

        private void OnEnable()
        {
            if (_isStarted)
            {
                CheckScroll();
            }
        }
    }
}
