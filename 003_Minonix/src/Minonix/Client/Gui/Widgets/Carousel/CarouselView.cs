/*
 * Lays child transforms out side by side, one page width apart, inside a tk2d scrollable area and
 * pages through them with arrow buttons or horizontal swipes. AddExistingItem reparents an item,
 * places it at its page slot and grows the content length to match. SetPage is the single path for
 * page changes: it ignores out-of-range pages, toggles the arrows, updates the optional indicator
 * and tweens or sets the area's normalized scroll value. Page width is taken from the background
 * layout's bounds in Start and re-read on every PositionItem. The swipe handlers compare the world
 * x of press and release against a fraction of that width.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Minonix.Client.Gui.Widgets.Carousel
{
    public class CarouselView : MonoBehaviour
    {
        [SerializeField, UsedImplicitly] private tk2dUIScrollableArea _scrollableArea;

        [SerializeField, UsedImplicitly] private tk2dUIItem _nextPageButton;

        [SerializeField, UsedImplicitly] private tk2dUIItem _prevPageButton;

        [SerializeField, UsedImplicitly] private PageIndicatorControl _pageIndicator;
        
        [SerializeField, Range(0f, 1f), Tooltip("The percentage of the page width")]
        private float _swipeThreshold = 0.3f;

        /// <summary>
        /// Width of one page in world units, from the background layout; item spacing, content
        /// length and the swipe threshold all depend on it.
        /// </summary>
        private float _pageSize;
        private Vector3 _startSwipePos;
        private Vector3 _endSwipePos;

        private readonly List<Transform> _items = new List<Transform>();
        public List<Transform> Items { get { return _items; } }
        public int CurrentPage { get; private set; }
        public int PageCount { get { return Items.Count; } }

        /// <summary>
        /// Write-only; forwards straight to the scrollable area.
        /// </summary>
        public bool AllowSwipeScrolling { set { _scrollableArea.allowSwipeScrolling = value; } }

        /// <summary>
        /// Only syncs the indicator's page count with the item count; nothing is resized here.
        /// </summary>
        public void Scale()
        {
            if (_pageIndicator)
            {
                _pageIndicator.SetPageCount(Items.Count);
            }
        }

        public void SetPage(int page, bool animated = true)
        {
            // Out-of-range pages are ignored silently, so on an empty carousel SetLastPage (page
            // -1) does nothing.
            if (page < 0 || page >= Items.Count)
            {
                return;
            }

            CurrentPage = page;

            // With a single item both arrows stay hidden; otherwise each shows only if there is a
            // page in its direction.
            _nextPageButton.gameObject.SetActive(CurrentPage < Items.Count - 1 && Items.Count > 1);
            _prevPageButton.gameObject.SetActive(CurrentPage > 0 && Items.Count > 1);
			
			if (_pageIndicator)
			{
				_pageIndicator.SelectedIndex = CurrentPage;
			}

            // Maps the page to the area's 0..1 scroll value, e.g. 4 items on page 2 gives 2/3 ≈
            // 0.667; a single item gives 0 rather than dividing by zero.
            float value = Items.Count > 1 ? (float)CurrentPage / (Items.Count - 1) : 0.0f;

            // Stops any running page tween first, so a quicker second click is not overridden when
            // the earlier tween finishes.
            Go.killAllTweensWithTarget(_scrollableArea);

            if (animated)
            {
                // 0.2 s tween of the area's "Value" property; OnAnimationComplete fires only on
                // this animated path.
                Go.to(_scrollableArea, 0.2f, new GoTweenConfig()
                    .floatProp("Value", value).onComplete(OnAnimationComplete));
            }
            else
            {
                _scrollableArea.Value = value;
            }
        }

        public void SetLastPage(bool animated)
        {
            SetPage(PageCount - 1, animated);
        }

        public void AddExistingItem(Transform itemTransform)
        {
            // The item moves under the area's content container, so it scrolls with the content.
            itemTransform.parent = _scrollableArea.contentContainer.transform;
            Items.Add(itemTransform);
            PositionItem(Items.Count - 1);
            // Must follow the Add, because the length is item count times page width.
            CalculateContentLength();
        }

        public void Clear()
        {
            foreach (Transform itemTransform in Items)
            {
                // Unity destroys objects at the end of the frame, while the list is emptied at
                // once, so the items are gone from Items right away.
                Object.Destroy(itemTransform.gameObject);
            }

            Items.Clear();
            CalculateContentLength();
        }

        [UsedImplicitly]
        private void Start()
        {
            // Handlers are added here and removed in OnDestroy; the two lists must stay paired.
            _nextPageButton.OnClick += NextPageButtonClickHandler;
            _prevPageButton.OnClick += PrevPageButtonClickHandler;
			
            _scrollableArea.backgroundUIItem.OnDown += StartSwipeHandler;
            _scrollableArea.backgroundUIItem.OnRelease += EndSwipeHandler;

            tk2dUILayout bgLayout = _scrollableArea.BackgroundLayoutItem;
            Vector3 bgMinBounds = bgLayout.GetMinBounds();
            Vector3 bgMaxBounds = bgLayout.GetMaxBounds();
            
            // Initial page width, used by CalculateContentLength if it runs before any item is
            // positioned.
            _pageSize = bgMaxBounds.x - bgMinBounds.x;

            Vector3 viewPointInWcs = Vector3.Lerp(bgMinBounds, bgMaxBounds, 0.5f);

            var viewPoint = new GameObject();
            viewPoint.transform.position = viewPointInWcs;
        }

        [UsedImplicitly]
        private void OnDestroy()
        {
            _nextPageButton.OnClick -= NextPageButtonClickHandler;
            _prevPageButton.OnClick -= PrevPageButtonClickHandler;

            _scrollableArea.backgroundUIItem.OnDown -= StartSwipeHandler;
            _scrollableArea.backgroundUIItem.OnRelease -= EndSwipeHandler;

            // Stops any page tween still driving the area while this view is destroyed.
            Go.killAllTweensWithTarget(_scrollableArea);
        }

        /// <summary>
        /// Empty hook for subclasses; called with the finished tween after each animated SetPage.
        /// </summary>
        protected virtual void OnAnimationComplete(AbstractGoTween tween)
        {
        }

        private void StartSwipeHandler()
        {
            _startSwipePos = tk2dCamera.Instance.ScreenCamera.ScreenToWorldPoint(Input.mousePosition);
        }

        private void EndSwipeHandler()
        {
            _endSwipePos = tk2dCamera.Instance.ScreenCamera.ScreenToWorldPoint(Input.mousePosition);
            // Example: threshold 0.3 and page width 400 give a minimum swipe of 120 world units.
            float minSwipeDistance = _swipeThreshold * _pageSize;
            float delta = _endSwipePos.x - _startSwipePos.x;

            if (Mathf.Abs(delta) >= minSwipeDistance)
            {
                // A swipe to the right (positive delta) goes to the previous page; at the first or
                // last page that neighbour is rejected by SetPage, so no tween runs.
                if (delta > 0)
                {
                    PrevPageButtonClickHandler();
                }
                else
                {
                    NextPageButtonClickHandler();
                }
            }
            else
            {
                // A short swipe re-applies the current page with animation, snapping the content
                // back.
                SetPage(CurrentPage, true);
            }
        }

        private void PositionItem(int index)
        {
            tk2dUILayout bgLayout = _scrollableArea.BackgroundLayoutItem;
            Vector3 bgMinBounds = bgLayout.GetMinBounds();
            Vector3 bgMaxBounds = bgLayout.GetMaxBounds();
            _pageSize = bgMaxBounds.x - bgMinBounds.x;

            // Items are centred in their page slot, e.g. page width 400 puts index 2 at x = 2*400
            // + 200 = 1000; y moves down by half the background height.
            float x = index * _pageSize + _pageSize / 2;
            float y = -(bgMaxBounds.y - bgMinBounds.y) / 2;
            Transform item = Items[index];
            item.localPosition = new Vector3(x, y, 0);
        }

        private void CalculateContentLength()
        {
            _scrollableArea.ContentLength = Items.Count * _pageSize;
        }

        private void NextPageButtonClickHandler()
        {
            SetPage(CurrentPage + 1, true);
        }

        private void PrevPageButtonClickHandler()
        {
            SetPage(CurrentPage - 1, true);
        }
    }
}
