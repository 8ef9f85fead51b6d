/*
 * Virtualized list that shows a large data list with a small, fixed pool of item instances.
 * _unusedContentItems holds idle, inactive items. _cachedContentItems holds the contiguous run of
 * active items, which starts at data index _firstCachedItem. InitializeList copies the data, sizes
 * the stride and pool from the prefab, and creates the pool once. UpdateListGraphics, called again
 * on every scroll, turns the normalized scroll value into a range of visible data indices. It then
 * moves items between the two lists, positions each shown item by its data index and fills it
 * through Initialize. Awake must run before any other member, because everything reads
 * _scrollableArea.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Gui.Core.tk2d;
using UnityEngine;
using System.Linq;

namespace Minonix.Client.Gui.Widgets.tk2d.ScrollView {

    /// <summary>
    /// Базовый класс объекта типа Список с пулом компонентов.
    /// </summary>
    [RequireComponent(
        typeof(tk2dUIScrollableArea),
        typeof(tk2dUIItem),
        typeof(BoxCollider))]
    public abstract class BaseScrollViewWithPool<T, U> : ShowHide, IScrollView where T : BaseScrollViewPoolItem<U> {
        /// <summary>
        /// Raised with the clicked item cast to T. Every item added by this list is a T.
        /// </summary>
        public event Action<T> ItemClicked;
        public event Action OnScroll;
        public event Action<T> ItemCheckedChanged;

        /// <summary>
        /// Recomputed by InitializeSize from the visible length and item size; CreateItems uses it
        /// to size the pool.
        /// </summary>
        [SerializeField]
        private int _maxVisibleItems = 12;
        
        [SerializeField]
        private AudioClip _itemClickSound;
        [SerializeField]
        private AudioClip _itemStartDragSound;

        [SerializeField]
        private tk2dUIScrollableArea _scrollableArea;

        public T ItemPrefab;
        /// <summary>
        /// The top padding. Needs for list padding.
        /// </summary>
        public float TopPadding;
        /// <summary>
        /// The bottom padding. Needs for list padding.
        /// </summary>
        public float BottomPadding;

        [SerializeField]
        private float _itemSize = 2.38f;
        public float RowSpacing = 0.01f;
        public float ColSpacing = 0.01f;
        public int ColumnCount = 1;
        [SerializeField]
        private float _strideStep = 2.38f;
        /// <summary>
        /// Offset between columns across the scroll axis; InitializeSize sets it only when
        /// scrolling on the Y axis.
        /// </summary>
        private float _wStep = 0f;
        
        public bool AlignToBottom;

        /// <summary>
        /// Items currently shown, in data order; element k displays data index _firstCachedItem +
        /// k.
        /// </summary>
        protected readonly List<T> _cachedContentItems = new List<T>();
        protected readonly List<T> _unusedContentItems = new List<T>();

        private List<U> _itemsData = new List<U>();

        tk2dUIScrollableArea.Axes _scrollAxis;
        BoxCollider _boxCollider;

        /// <summary>
        /// -1 means no item is shown, and the next UpdateListGraphics fills from the first visible
        /// index.
        /// </summary>
        private int _firstCachedItem = -1;
        private bool _isCreatedItems = false;

        public List<U> Items {
            get { return _itemsData; }
            set {
                // Copies the list, so clearing or changing Items does not touch the caller's list.
                _itemsData = new List<U>(value);
            }
        }

        public virtual void InitializeList (List<U> data) {
            // Clear() resets the data and shown range but keeps the pool, which CreateItems reuses
            // on the next InitializeSize.
            Clear();
            Items = data;
            InitializeSize();
            ResetScroll();
            UpdateItemsData();
            UpdateListGraphics();
            
            if (AlignToBottom) {
                // With the defaults, a list longer than _maxVisibleItems - 2 entries starts
                // scrolled to the end, because a value of 1 means the far end.
                if (Items.Count > _maxVisibleItems - 2) {
                    SetScroll(1);
                }
            }
        }

        public virtual void PerformItemClick (BaseScrollViewItem item) {
            if (this.ItemClicked != null) {
                this.ItemClicked((T)item);
            }
        }

        public virtual void PerformItemCheckedChanged (BaseScrollViewItem item) {
            if (this.ItemCheckedChanged != null) {
                this.ItemCheckedChanged((T)item);
            }
        }

        /// <summary>
        /// Empties the pool as well as the data. The pool objects are destroyed when destroy is
        /// true, or otherwise just unparented. CreateItems will build a fresh pool afterwards.
        /// </summary>
        public virtual void Clear (bool destroy) {
            _isCreatedItems = false;
            _firstCachedItem = -1;
            for (int i = 0; i < _unusedContentItems.Count; ++i) {
                if (_unusedContentItems[i] != null) {
                    if (destroy) {
                        Destroy(_unusedContentItems[i].gameObject);
                    } else {
                        _unusedContentItems[i].transform.parent = null;
                    }
                }
            }

            for (int i = 0; i < _cachedContentItems.Count; ++i) {
                if (_cachedContentItems[i] != null) {
                    if (destroy) {
                        Destroy(_cachedContentItems[i].gameObject);
                    } else {
                        _cachedContentItems[i].transform.parent = null;
                    }
                }
            }
            Items.Clear();
            _unusedContentItems.Clear();
            _cachedContentItems.Clear();
            // Content length falls back to the padding alone until items are added again.
            _scrollableArea.ContentLength = TopPadding + BottomPadding;
        }

		/// <summary>
		/// Light reset: _isCreatedItems stays set and the item objects remain in both lists.
		/// </summary>
		public virtual void Clear () {
			_firstCachedItem = -1;
			Items.Clear();
			_scrollableArea.ContentLength = TopPadding + BottomPadding;
		}
        
        /// <summary>
        /// Call this method when Item was started dragged.
        /// </summary>
        /// <param name="item">Item.</param>
        public void PerformItemStartDrag (BaseScrollViewItem item) {
        }

        public void PerformItemEndDrag(BaseScrollViewItem item, DropArea dropArea) {
        }

        public void ResetScroll () {
            // The value is normalized: 0 is the start of the content and 1 the end.
            _scrollableArea.Value = 0;
        }

        public void SetScroll (float value) {
            _scrollableArea.Value = value;
            UpdateListGraphics();
        }

        public T GetItemByItemId (int itemId) {
            // Searches only the shown items and returns null for a data index that is not on
            // screen.
            for (int i = 0; i < this._cachedContentItems.Count; i++) {
                if (this._cachedContentItems[i].CurrentItemId == itemId) {
                    return this._cachedContentItems[i];
                }
            }
            return null;
        }

        #region V2 Pool-Based ListView

        protected virtual void AddItem (T item) {
            // Rejects an item already in the pool, so repeated adds do not duplicate it or grow
            // the content length twice.
            if (_unusedContentItems.Contains(item)) {
                Debug.LogError("Item already exists.");
                return;
            }

            // The pool position doubles as the initial view index for ItemPositioning.
            item.CurrentIndex = _unusedContentItems.Count;
            item.SetScrollView(this);

            item.transform.parent =
                _scrollableArea.contentContainer.transform;

            _unusedContentItems.Add(item);

            var itemSize = item.GetComponent<Collider>().bounds.size;
            var itemLength = _scrollAxis == tk2dUIScrollableArea.Axes.YAxis ? itemSize.y : itemSize.x;

            var totalItems = _unusedContentItems.Count;

            // Set initial item order
            ItemPositioning(totalItems - 1, _unusedContentItems.Count - 1);

            // Length grows once per new row: on every item for a single column, otherwise when
            // count % ColumnCount == 1. With 3 columns, the 4th item starts row 2 and adds its
            // length plus RowSpacing.
            var b = (totalItems) % ColumnCount;
            if (b == 1 || ColumnCount == 1) {
                _scrollableArea.ContentLength += itemLength;
                if (totalItems > 1 && totalItems > ColumnCount)
                    _scrollableArea.ContentLength += RowSpacing;
            }
        }

        protected virtual void ItemPositioning (int viewIndex, int dataIndex = -1) {
            var item = dataIndex == -1 ? _unusedContentItems[viewIndex] : _unusedContentItems[dataIndex];

            // View index 4 in 3 columns gives column 1 and row 1.
            var column = viewIndex%ColumnCount;
            var itemSize = item.GetComponent<Collider>().bounds.size;
            var colSize =
                _scrollAxis == tk2dUIScrollableArea.Axes.YAxis
                    ? GetComponent<Collider>().bounds.size.x
                    : GetComponent<Collider>().bounds.size.y;

            var totalItemSizeForCol = (_scrollAxis == tk2dUIScrollableArea.Axes.YAxis ? itemSize.x : itemSize.y)*column;
            var totalColSpace = ColSpacing*(ColumnCount + 1);
            var remainingSpace = colSize - (_scrollAxis == tk2dUIScrollableArea.Axes.YAxis
                ? itemSize.x
                : itemSize.y)*ColumnCount - totalColSpace;
            // Columns are centred across the widget. For a width of 10, an item width of 3, 3
            // columns and spacing 0.01, the leftover space is 10 - 9 - 0.04 = 0.96. Column 1 then
            // sits at 3 + 0.48 + 0.02 = 3.5.
            var deltaForCol = totalItemSizeForCol + remainingSpace/2f + (totalColSpace/(ColumnCount + 1))*(column + 1);

            int row = viewIndex/ColumnCount;
            var rowSize = item.GetComponent<Collider>().bounds.size;
            var paddingForRow = TopPadding + (rowSize.y*row) + RowSpacing*row;
            var pad = -paddingForRow;

            // This offset from the pivot to the collider's top-left corner makes the computed
            // point the item's top-left corner rather than its pivot.
            var widgetToPivotOffset = new Vector2(item.transform.position.x - item.GetComponent<Collider>().bounds.min.x,
                item.transform.position.y - item.GetComponent<Collider>().bounds.max.y);

            if (_scrollAxis == tk2dUIScrollableArea.Axes.YAxis)
                item.transform.localPosition = new Vector2(deltaForCol, pad) + widgetToPivotOffset;
            else
                item.transform.localPosition = new Vector2(pad, -deltaForCol) + widgetToPivotOffset;
        }

        public void UpdateItemsData () {
	        for (int i = 0; i < _unusedContentItems.Count; i++) {
		        // Hidden rows are filled by pool position; the shown rows below by the data index
		        // each was placed at.
		        if (Items.Count > i) {
			        // Fills the pool by position, using Items[i] for pool slot i.
			        _unusedContentItems[i].Initialize(Items[i]);
		        }
	        }
            for (int i = 0; i < _cachedContentItems.Count; i++) {
                // Only data indices still inside Items are refreshed, so an item left over from a
                // longer list keeps its old content.
                if (Items.Count > _cachedContentItems[i].CurrentItemId) {
                    _cachedContentItems[i].Initialize(Items[_cachedContentItems[i].CurrentItemId]);
                }
            }
        }

        public void UpdateListByItemId () {
            // Re-initializes every pooled item, shown or idle, from the data index it last
            // displayed; out-of-range indices are skipped.
            for (int i = 0; i < _unusedContentItems.Count; i++) {
                if (Items.Count > _unusedContentItems[i].CurrentItemId) {
                    var item = _unusedContentItems[i];
                    item.Initialize(Items[_unusedContentItems[i].CurrentItemId]);
                }
            }
            for (int i = 0; i < _cachedContentItems.Count; i++) {
                if (Items.Count > _cachedContentItems[i].CurrentItemId) {
                    var item = _cachedContentItems[i];
                    item.Initialize(Items[_cachedContentItems[i].CurrentItemId]);
                }
            }
        }

        public void UpdateListByIndex () {
            // Keys on CurrentItemId, like UpdateListByItemId, and skips entries past the end of
            // Items.
            for (int i = 0; i < _unusedContentItems.Count; i++) {
                if (Items.Count > _unusedContentItems[i].CurrentItemId) {
                    var item = _unusedContentItems[i];
                    item.Initialize(Items[_unusedContentItems[i].CurrentItemId]);
                }
            }
            for (int i = 0; i < _cachedContentItems.Count; i++) {
                if (Items.Count > _cachedContentItems[i].CurrentItemId) {
                    var item = _cachedContentItems[i];
                    item.Initialize(Items[_cachedContentItems[i].CurrentItemId]);
                }
            }
        }

        #endregion
        
        #region Base Methods

        /// <summary>
        /// Should be called from class that extends this
        /// </summary>
        protected override void Awake () {
            // Overwrites the serialized reference with the component on this object. The scroll
            // axis is read once here and not re-read later.
            _scrollableArea = GetComponent<tk2dUIScrollableArea>();
            _scrollableArea.ContentLength = TopPadding + BottomPadding;
            _scrollAxis = this._scrollableArea.scrollAxes;
        }
        
        protected override void OnEnable () {
            base.OnEnable();
            // Paired with the unsubscribe in OnDisable, so a disabled list does not react to
            // scrolling.
            this._scrollableArea.OnScroll += this.OnScrol;
        }

        protected virtual void OnDisable () {
            this._scrollableArea.OnScroll -= this.OnScrol;
        }

        protected virtual T CreateItemInstance () {
            // Plain instantiation of the prefab; subclasses can override it to customise creation.
            T instance = Instantiate(ItemPrefab) as T;
            return instance;
        }

        protected virtual void InvokeItemClicked (T item) {
            if (this.ItemClicked != null) {
                this.ItemClicked(item);
            }
        }
        
        internal void UpdateListGraphics () {
            #region Determine the new buffered range
            // Converts the normalized value to a distance. Value 0.5 with a content length of 30
            // and a visible length of 10 gives 10. With a stride of 2.39, that is 4.18 strides,
            // floored to row 4, so with 2 columns the first visible index is 8.
            var currentValue = _scrollableArea.Value * (_scrollableArea.ContentLength - _scrollableArea.VisibleAreaLength);
            var floatStridesAtBeginning = currentValue / _strideStep;
            var firstVisibleItem = Mathf.FloorToInt(floatStridesAtBeginning) * ColumnCount;

            // Content length is recomputed from rows times stride. 25 items in 2 columns make 13
            // rows, or 31.07 with a stride of 2.39. This replaces the padding-based length set
            // elsewhere.
            float contentLength = Mathf.CeilToInt((float)_itemsData.Count / ColumnCount) * _strideStep;
            if (!Mathf.Approximately(contentLength, _scrollableArea.ContentLength)) {
                // When everything fits in view, the scroll resets and every shown item returns to
                // the pool so the list is refilled from index 0.
                if (contentLength < _scrollableArea.VisibleAreaLength) {
                    _scrollableArea.Value = 0;
                    for (int i = 0; i < _cachedContentItems.Count; i++) {
                        if (_cachedContentItems[i] != null) {
                            DoSetActive(_cachedContentItems[i].gameObject, false);
                            _unusedContentItems.Add(_cachedContentItems[i]);
                        }
                    }
                    _cachedContentItems.Clear();

                    _firstCachedItem = -1;

                    firstVisibleItem = 0;
                }

                _scrollableArea.ContentLength = contentLength;
                if (_scrollableArea.ContentLength > 0) {
                    // Re-normalizes the value so the same distance stays scrolled under the new
                    // content length.
                    _scrollableArea.Value = currentValue / (_scrollableArea.ContentLength - _scrollableArea.VisibleAreaLength);
                }
            }
            // Clamped to the data count, so a short list never asks for items past its end.
            var lastVisibleItem = Mathf.Min(firstVisibleItem + _maxVisibleItems, _itemsData.Count);
            #endregion
            
            #region Scrolling cached items
            // Scroll up.
            while (_firstCachedItem >= 0 && _firstCachedItem < firstVisibleItem) {
                _firstCachedItem++;
                if (_cachedContentItems == null || _cachedContentItems.Count <= 0 )
                    continue;
                // очищаем прокрученный итем
                DoSetActive(_cachedContentItems[0].gameObject, false);
                _unusedContentItems.Add(_cachedContentItems[0]);
                _cachedContentItems.RemoveAt(0);
                if (_cachedContentItems.Count == 0) {
                    _firstCachedItem = -1;
                }
            }

            // Scroll down
            while (_firstCachedItem >= 0 && _firstCachedItem + _cachedContentItems.Count > lastVisibleItem) {
                if (_cachedContentItems == null || _cachedContentItems.Count <= 0 )
                    continue;
                DoSetActive(_cachedContentItems[_cachedContentItems.Count - 1].gameObject, false);
                _unusedContentItems.Add(_cachedContentItems[_cachedContentItems.Count - 1]);
                _cachedContentItems.RemoveAt(_cachedContentItems.Count - 1);
                if (_cachedContentItems.Count == 0) {
                    _firstCachedItem = -1;
                }
            }
            #endregion
            
            #region Adding new cached items
            // With nothing shown, the run restarts at firstVisibleItem and takes pool items in
            // order until the range or the pool runs out.
            if (_firstCachedItem < 0) {
                // Если в буфер не попали ни одного объекта - весь прокручивание идет по данным
                _firstCachedItem = firstVisibleItem;
                var totalAmount = Mathf.Min(_firstCachedItem + _maxVisibleItems, _itemsData.Count);
                for (int i = _firstCachedItem; i < totalAmount; i++) {
                    if (_unusedContentItems == null || _unusedContentItems.Count <= 0 )
                        continue;
                    var item = _unusedContentItems[0];
                    _cachedContentItems.Add(item);
                    _unusedContentItems.RemoveAt(0);
                    DoSetActive(item.gameObject, true);
                    SetDataToListObject(item, i);
                }
            } else {

                // With no idle item left, the shown run cannot grow, so nothing more is done.
                if (_cachedContentItems == null || _unusedContentItems == null || _unusedContentItems.Count <=0 ) {
                    return;
                }

                #region Scroll Up
                // Extends the run upward one index at a time. An empty pool makes index 0 throw,
                // which is logged and ends the loop.
                while (_firstCachedItem > firstVisibleItem) {
                    try {
                        _firstCachedItem--;
                        var item = _unusedContentItems[0];
                        _unusedContentItems.RemoveAt(0);
                        _cachedContentItems.Insert(0, item);
                        DoSetActive(item.gameObject, true);
                        SetDataToListObject(item, _firstCachedItem);
                    } catch(Exception e) {
                        Debug.LogWarning("BaseScrollViewWithPool Exception: "+e.Message);
                        break;
                    }
                }
                #endregion

                #region Scroll Down
                // Extends the run downward; each new item gets the index just past the current
                // end.
                while (_firstCachedItem + _cachedContentItems.Count < lastVisibleItem) {
                    try {
                        var item = _unusedContentItems[0];
                        _unusedContentItems.RemoveAt(0);
                        _cachedContentItems.Add(item);
                        DoSetActive(item.gameObject, true);
                        SetDataToListObject(item, _firstCachedItem + _cachedContentItems.Count - 1);
                    } catch(Exception e) {
                        Debug.LogWarning("BaseScrollViewWithPool Exception: "+e.Message);
                        break;
                    }
                }
                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Sets the data to list prefab.
        /// </summary>
        /// <param name="content">Content.</param>
        /// <param name="itemId">Item identifier.</param>
        protected void SetDataToListObject (T content, int itemId) {
            // With ColumnCount 3, index 7 gives row 2 and column 1. On the Y axis that is position
            // (_wStep, -2 * _strideStep), and z is kept.
            if (itemId < 0) return;
            // this handles positioning the graphics based on content index
            content.CurrentItemId = itemId;
            var row = itemId / ColumnCount;
            var col = itemId % ColumnCount;
            if (_scrollAxis == tk2dUIScrollableArea.Axes.XAxis)
                content.transform.localPosition = new Vector3(row * _strideStep, col * -_wStep, content.transform.localPosition.z);
            else
                content.transform.localPosition = new Vector3(col * _wStep, row * -_strideStep, content.transform.localPosition.z);
            // Items outside the data are still positioned but not initialized.
            if (Items.Count > itemId) {
                content.Initialize(Items[itemId]);
            }
        }

        protected void DoSetActive (GameObject gameObject, bool state) {
            gameObject.gameObject.SetActive(state);
        }
        
        protected void InitializeSize () {
            if (ItemPrefab == null) {
                return;
            }
            // The item length along the scroll axis comes from the prefab layout bounds. The
            // stride adds RowSpacing on the X axis and ColSpacing on the Y axis.
            if (_scrollAxis == tk2dUIScrollableArea.Axes.XAxis) {
                _itemSize = ItemPrefab.Layout.GetMaxBounds().x - ItemPrefab.Layout.GetMinBounds().x;
                _strideStep = RowSpacing + _itemSize;
            } else {
                _itemSize = ItemPrefab.Layout.GetMaxBounds().y - ItemPrefab.Layout.GetMinBounds().y;
                _wStep = ItemPrefab.Layout.GetMaxBounds().x - ItemPrefab.Layout.GetMinBounds().x + RowSpacing;
                _strideStep = ColSpacing + _itemSize;
            }

            // The pool holds one extra row beyond the rows that fit. Items taller than half the
            // view get two more. For a view of 10, an item of 2.38 and 1 column, 10/2 ≥ 2.38, so
            // the pool is ceil(4.2) + 1 = 6.
            if (_scrollableArea.VisibleAreaLength / 2 < _itemSize) {
                _maxVisibleItems = (Mathf.CeilToInt(_scrollableArea.VisibleAreaLength / _itemSize)*ColumnCount + ColumnCount + 2);
            } else {
                _maxVisibleItems = (Mathf.CeilToInt(_scrollableArea.VisibleAreaLength / _itemSize)*ColumnCount + ColumnCount);
            }
            CreateItems();
            UpdateListGraphics();
        }

        private void CreateItems () {
            // After the first call the pool is only recycled: every item is deactivated and
            // returned, and the pool keeps the size it was first created with even if
            // _maxVisibleItems changes.
            if (_isCreatedItems) {
                for (int i = 0; i < _unusedContentItems.Count; i++) {
                    DoSetActive(_unusedContentItems[i].gameObject, false);
                }
                for (int i = 0; i < _cachedContentItems.Count; i++) {
                    _unusedContentItems.Add(_cachedContentItems[i]);
                    DoSetActive(_cachedContentItems[i].gameObject, false);
                }
                _cachedContentItems.Clear();
                return;
            }
            // Each new item is added, positioned and then deactivated until UpdateListGraphics
            // shows it.
            for (var i = 0; i < _maxVisibleItems; ++i) {
                var item = CreateItemInstance();
                AddItem(item);
                DoSetActive(item.gameObject, false);
            }
            _isCreatedItems = true;
        }
        
        private void OnScrol (tk2dUIScrollableArea tk2dUiScrollableArea) {
            if (OnScroll != null) {
                OnScroll();
            }
            // Listeners are notified before the shown range is rebuilt for the new scroll value.
            UpdateListGraphics();
        }

        #endregion
    }
}
