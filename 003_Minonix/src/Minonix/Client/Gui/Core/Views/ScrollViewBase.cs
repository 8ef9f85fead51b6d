/*
 * Base for a scrolling list that keeps data items, their view instances and, by default, one
 * wrapper Canvas per view in index-aligned lists. Items enter through AddItem or the frame-spread
 * AddItems. Each view is instantiated from the prefab, given the click and check handlers, and
 * parented under the ScrollRect content. Every LateUpdate enables only the wrapper canvases that
 * overlap the viewport vertically, and Clear, RemoveItem and SetMode keep the lists in step.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Scripts.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Core.Views
{
    [RequireComponent(typeof(ScrollRect))]
    public abstract class ScrollViewBase<T, TV> : View where T : class where TV : ScrollViewItemBase<T>
    {
        /// <summary>
        /// _items and _viewItems share indexes. _viewItemsCanvases matches them only when each view
        /// was created wrapped in a canvas.
        /// </summary>
        protected readonly List<T> _items = new List<T>();
        protected readonly List<TV> _viewItems = new List<TV>();

        protected readonly List<Canvas> _viewItemsCanvases = new List<Canvas>();

        [SerializeField] protected ScrollViewItemMode _listMode;

        [SerializeField] protected TV _itemPrefab;

        private RectTransform _rectTransform;
        private RectTransform _contentRectTransform;

        public List<T> Items { get { return _items; } }

        protected override void Awake()
        {
            base.Awake();
            _rectTransform = GetComponent<RectTransform>();
            _contentRectTransform = GetComponent<ScrollRect>().content;
        }

        protected void LateUpdate()
        {
            // GetWorldCorners fills bottom-left, top-left, top-right and bottom-right, so indexes
            // 0 and 1 give the bottom and top y.
            var corners = new Vector3[4];
            _rectTransform.GetWorldCorners(corners);
            float minY = corners[0].y;
            float maxY = corners[1].y;
            for (int i = 0; i < _viewItemsCanvases.Count; i++)
            {
                _viewItemsCanvases[i].GetComponent<RectTransform>().GetWorldCorners(corners);
                float currentMinY = corners[0].y;
                float currentMaxY = corners[1].y;
                // A canvas stays on if any part of it overlaps: an item spanning y 90–110 against
                // a viewport spanning 0–100 is kept. Disabling only the Canvas component stops
                // drawing without deactivating the object.
                _viewItemsCanvases[i].enabled = currentMinY <= maxY && currentMaxY >= minY;
            }
        }

        public virtual void Clear()
        {
            _items.Clear();
            // Destroying a wrapper canvas also destroys the item view parented under it.
            foreach (var viewItemCanvase in _viewItemsCanvases)
            {
                Destroy(viewItemCanvase.gameObject);
            }
            _viewItems.Clear();
            _viewItemsCanvases.Clear();
        }

        public virtual void AddItem(T item)
        {
            // Fetched again in case Awake has not run yet.
            if (_contentRectTransform == null)
                _contentRectTransform = GetComponent<ScrollRect>().content;
            _items.Add(item);
            TV view = CreateItemInstance();
            view.Init(item, _listMode);
            _viewItems.Add(view);
        }

        public virtual void AddItems(IEnumerable<T> items, int itemsPerFrame = 10)
        {
            // itemsPerFrame must be above zero, since it is used as a modulo divisor.
            StartCoroutine(AddItemsCoroutine(items, itemsPerFrame));
        }

        public virtual void RemoveItem(T item)
        {
            int itemIndex = _items.FindIndex(e => e == item);
            if (itemIndex == -1)
            {
                Debug.LogError("Item not found.");
                return;
            }
            int itemViewIndex = _viewItems.FindIndex(e => e.Item == item);
            if (itemViewIndex == -1)
            {
                Debug.LogError("Item View not found.");
                return;
            }
            // The lists must be aligned; on any mismatch nothing is removed and an error is
            // logged.
            if (itemIndex != itemViewIndex)
            {
                Debug.LogError("itemIndex != itemViewIndex");
                return;
            }
            Canvas itemCanvas = null;
            // The index is absent from the canvas list when views were created without a wrapper.
            // In that case the view itself is destroyed instead.
            try
            {
                itemCanvas = _viewItemsCanvases[itemIndex];
            }
            catch (System.ArgumentOutOfRangeException)
            {
            }
            if (itemCanvas != null)
            {
                Destroy(_viewItemsCanvases[itemIndex].gameObject);
                _viewItemsCanvases.RemoveAt(itemIndex);
            }
            else
            {
                Destroy(_viewItems[itemIndex].gameObject);
            }

            _viewItems.RemoveAt(itemIndex);
            _items.RemoveAt(itemIndex);
        }

        public virtual void SetMode(ScrollViewItemMode mode)
        {
            if (mode == _listMode)
                return;
            foreach (var item in _viewItems)
            {
                item.SetMode(mode);
            }
            _listMode = mode;
        }

        public virtual void DeselectAll()
        {
            foreach (var item in _viewItems)
            {
                item.Checked = false;
            }
        }

        private IEnumerator AddItemsCoroutine(IEnumerable<T> items, int itemsPerFrame)
        {
            int i = 0;
            foreach (T item in items)
            {
                AddItem(item);
                i++;
                // With 25 items and 10 per frame, 10 items are added during the AddItems call, 10
                // in the next frame and 5 in the frame after.
                if (i % itemsPerFrame == 0)
                    yield return null;
            }
        }

        protected virtual TV CreateItemInstance(bool wrapInCanvas = true)
        {
            TV item = Instantiate(_itemPrefab);
            item.SetCallbacks(ItemClickHandler, ItemCheckHandler);
            RectTransform rectTransform = item.GetComponent<RectTransform>();
            if (wrapInCanvas)
            {
                // Each item gets its own nested Canvas with a GraphicRaycaster, so LateUpdate can
                // hide it on its own while it still receives pointer events.
                GameObject canvasGO = new GameObject("Canvas");
                canvasGO.transform.SetParent(_contentRectTransform, false);
                Canvas canvas = canvasGO.AddComponent<Canvas>();
                canvas.overridePixelPerfect = true;
                canvas.pixelPerfect = false;
                _viewItemsCanvases.Add(canvas);
                canvasGO.AddComponent<GraphicRaycaster>();
                rectTransform.SetParent(canvasGO.GetComponent<RectTransform>(), false);
                // Centre anchors with a zero offset place the view in the middle of its wrapper.
                rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
                rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
                rectTransform.anchoredPosition = Vector2.zero;
            }
            else
            {
                rectTransform.SetParent(_contentRectTransform, false);
            }

            return item;
        }

        protected virtual void ItemClickHandler(ScrollViewItemBase<T> item)
        {
            Debug.Log("Click handled");
        }

        protected virtual void ItemCheckHandler(ScrollViewItemBase<T> item)
        {
            Debug.Log("Check handled");
        }

        public TV GetItemView(T item)
        {
            // Returns null when no view holds the item; items are compared by reference.
            return _viewItems.Find(e => e.Item == item);
        }

        public IEnumerable<T> GetCheckedItems()
        {
            // Filters the views at call time, and the returned sequence maps that snapshot to
            // items lazily.
            return _viewItems.FindAll(e => e.Checked).Select(e => e.Item);
        }
    }
}
