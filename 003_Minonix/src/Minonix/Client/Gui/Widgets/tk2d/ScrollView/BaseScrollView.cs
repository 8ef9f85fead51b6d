/*
 * Lays out item objects in a grid inside a tk2d scrollable area and keeps the area's content
 * length and scroll thumb size in step with them. AddItem, RemoveItem and both Sort overloads all
 * place items through ItemPositioning, which derives a local position from the item's collider
 * size, the view's own collider width, padding and spacing. Only active items take a view slot, so
 * hidden items stay in the list but are skipped in layout and in TotalCount, whose setter raises
 * ItemsFiltered. Clicks, check changes and drags arrive through the Perform methods; a drag turns
 * scrolling off and records the item's start position so a rejected drop can tween it back.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Minonix.Client.Gui.Widgets.tk2d.ScrollView
{
    /// <summary>
    /// The view's own Collider is also read in ItemPositioning for the container width, so the
    /// object needs one besides the two required components.
    /// </summary>
    [RequireComponent(typeof(tk2dUIScrollableArea), typeof(tk2dUIItem))]
	public abstract class BaseScrollView<T> : ShowHide, IScrollView where T : BaseScrollViewItem
	{
		public T ItemPrefab;

		public float TopPadding;
		public float BottomPadding;
		/// <summary>
		/// Each sprite's height is set to the thumb length divided by its texel height, so the
		/// thumb length is converted to sprite units.
		/// </summary>
		public tk2dSlicedSprite[] ThumbSprites;

	    public Transform ThumbStartPosition;
        public float RowSpacing = .01f;
        public float ColSpacing = .01f;
	    public int ColumnCount = 1;
	    public float DetachBackShift = 1f;

        [SerializeField]
		private AudioClip _itemClickSound;

		[SerializeField]
		private AudioClip _itemStartDragSound;

		[SerializeField]
        private bool _isMixedContentList = false;

        private tk2dUIScrollableArea _scrollableArea;
        private readonly List<T> _items = new List<T>();

	    private tk2dUIScrollableArea.Axes _scrollAxis;
	    private bool _isItemDragMode;
	    private BaseScrollViewItem _dragItem;
	    private Vector3 _dragItemInitPos;
	    /// <summary>
	    /// Number of active items after the last AddItem or RemoveItem.
	    /// </summary>
	    private int _totalCount;

		protected BaseScrollView()
		{ }

	    protected tk2dUIScrollableArea ScrollableArea
	    {
	        get
	        {
	            // Lazy fetch lets calls that come before Awake still work; the first fetch resets
	            // ContentLength to the paddings alone.
	            if (_scrollableArea == null)
	            {
	                _scrollableArea = GetComponent<tk2dUIScrollableArea>();
	                _scrollableArea.ContentLength = TopPadding + BottomPadding;
	                _scrollAxis = ScrollableArea.scrollAxes;
	            }
	            return _scrollableArea;
	        }
	    }

	    public event Action<T> ItemClicked;
		public event Action<T> ItemCheckedChanged;
		public event Action<T> ItemMoved;
        public event Action<int> ItemsFiltered;

        public BaseScrollViewItem DragItem
        {
            get { return _dragItem; }
            set { _dragItem = value; }
        }

	    public bool IsItemDragMode
	    {
	        get { return _isItemDragMode; }
            set { _isItemDragMode = value; }
	    }

	    public Vector3 DragItemInitPos
	    {
	        get { return _dragItemInitPos; }
	        set { _dragItemInitPos = value; }
	    }

	    protected override void Awake()
		{
			base.Awake();

			_scrollableArea = GetComponent<tk2dUIScrollableArea>();
			_scrollableArea.ContentLength = TopPadding + BottomPadding;
            _scrollAxis = ScrollableArea.scrollAxes;
		}

		public virtual void PerformItemClick(BaseScrollViewItem item)
		{
			if (_itemClickSound != null)
			{ }

			if (ItemClicked != null)
			{
				ItemClicked((T)item);
			}
		}

		public virtual void PerformItemCheckedChanged(BaseScrollViewItem item)
		{
			if (ItemCheckedChanged != null)
			{
				ItemCheckedChanged((T)item);
			}
		}

		public T[] Items
		{
			get
			{
				return _items.ToArray();
			}
		}

		public T GetItem(int index)
		{
			if (index >= _items.Count || index < 0)
				return null;

			return _items[index];
		}

		public T CreateItemInstance()
		{
			var item = (T)Instantiate(ItemPrefab);
			return item;
		}

		public virtual void AddItem(T item)
		{
			if (_items.Contains(item))
			{
				Debug.LogError("Item already exists.");
				return;
			}

			// The data index is the item's position in the list before it is appended.
			item.CurrentIndex = _items.Count;
		    item.SetScrollView(this);

		    item.transform.parent = ScrollableArea.contentContainer.transform;
			_items.Add(item);

		    var size = item.GetComponent<Collider>().bounds.size;

		    var contentLength = _scrollAxis == tk2dUIScrollableArea.Axes.YAxis ? size.y : size.x;

		    // The new item is counted here, so its view slot is count - 1.
		    var count = _items.FindAll(e => e.gameObject.activeSelf).Count;

		    TotalCount = count;

		    // Positioning runs before ContentLength grows, which the mixed-content branch of
		    // ItemPositioning depends on.
		    ItemPositioning(count - 1, _items.Count - 1);

		    // A new row starts when mod is 1; with ColumnCount 3, counts 1 and 4 add a row and
		    // counts 2 and 3 do not, and count 4 also adds RowSpacing. With one column mod is
		    // always 0, hence the second test.
		    var mod = count%ColumnCount;

		    if (mod == 1 || ColumnCount == 1)
		    {
		        ScrollableArea.ContentLength += contentLength;

		        if (count > 1 && count > ColumnCount)
		        {
		            ScrollableArea.ContentLength += RowSpacing;
		        }
		    }

		    UpdateScrollSettings();
		}

        public virtual void AddItemAt(T item, int index)
        {
            if (_items.Contains(item))
            {
                Debug.LogError("Item already exists.");
                return;
            }

            // Overwrites the slot instead of inserting, so index must already be below the item
            // count; the previous occupant is not detached, and ContentLength, TotalCount and the
            // thumb stay unchanged.
            item.CurrentIndex = index;
            item.SetScrollView(this);

            item.transform.parent = ScrollableArea.contentContainer.transform;
            _items[index] = item;

            ItemPositioning(index);
        }

        private void UpdateScrollSettings()
		{
			if (ScrollableArea.scrollBar == null)
			{
				return;
			}

            // Thumb length scales with the visible share of the content: a bar of 4 with visible
            // length 2 and content length 8 gives a thumb of 1.
            var thumbLength = ScrollableArea.scrollBar.scrollBarLength * ScrollableArea.VisibleAreaLength / ScrollableArea.ContentLength;

			foreach (var item in ThumbSprites)
			{
			    item.dimensions = new Vector2(item.dimensions.x, thumbLength / item.CurrentSprite.texelSize.y);
			}

            ScrollableArea.scrollBar.thumbLength = thumbLength;

		    if (ScrollableArea.scrollBar.thumbBtn != null)
		    {
		        var btn = ScrollableArea.scrollBar.thumbBtn.GetComponent<Collider>() as BoxCollider;
		        if (btn != null)
		        {
		            btn.size = new Vector3(btn.size.x, thumbLength, btn.size.z);
		        }
		        
		        // Places the thumb's start point half a thumb length below its parent's origin.
		        ThumbStartPosition.localPosition = new Vector3(ThumbStartPosition.localPosition.x, -(thumbLength/2f), ThumbStartPosition.localPosition.z);
		    }
		}

        protected virtual void ItemPositioning(int viewIndex, int dataIndex = -1)
        {
            // A dataIndex of -1 means the item's list position is also its view slot, as Sort
            // uses.
            var item = dataIndex == -1 ? _items[viewIndex] : _items[dataIndex];
            var indInRow = viewIndex%ColumnCount;
            var size = item.GetComponent<Collider>().bounds.size;

            var cntSize = GetComponent<Collider>().bounds.size;
            var cntWidth = _scrollAxis == tk2dUIScrollableArea.Axes.YAxis ? cntSize.x : cntSize.y;
            
            var itemWidth = ((_scrollAxis == tk2dUIScrollableArea.Axes.YAxis) ? size.x : size.y)*indInRow;

            // There are ColumnCount + 1 gaps across the row, one at each edge and one between each
            // pair of items.
            var totalspacing = ColSpacing*(ColumnCount + 1);
            var spaceForItems = cntWidth -
                                ((_scrollAxis == tk2dUIScrollableArea.Axes.YAxis) ? size.x : size.y)*ColumnCount -
                                totalspacing;

            
            // Half the leftover width is a margin that centres the grid. With width 10, item width
            // 2, 3 columns and ColSpacing 0.5, leftover is 10 - 6 - 2 = 2, and columns 0, 1 and 2
            // land at 1.5, 4 and 6.5, leaving 1.5 on each side.
            var widthX = itemWidth + (spaceForItems/2) + (totalspacing/(ColumnCount + 1))*(indInRow + 1);
            var rowForItem = viewIndex/ColumnCount;
            var heightY = 0f;
            // Adjust position of the item if we have not the same height rows
            if (_isMixedContentList)
            {
                heightY = ScrollableArea.ContentLength - BottomPadding + (rowForItem > 0 ? RowSpacing : 0f);
            }
            else
            {
                var sizeY = item.GetComponent<Collider>().bounds.size;
                // With TopPadding 0.1, item height 1 and RowSpacing 0.01, row 2 starts 0.1 + 2 +
                // 0.02 = 2.12 down.
                heightY = TopPadding + sizeY.y*rowForItem + RowSpacing*rowForItem;
            }
            // Negated so that rows run downward from the content container's origin.
            var widthY = -heightY;

            // Offset from the collider's top-left corner to the transform's position, so the
            // computed point ends up at the item's top-left corner and not at its pivot.
            var correction = new Vector2(item.transform.position.x - item.GetComponent<Collider>().bounds.min.x,
                                         item.transform.position.y - item.GetComponent<Collider>().bounds.max.y);

            if (_scrollAxis == tk2dUIScrollableArea.Axes.YAxis)
            {
                item.transform.localPosition = (Vector3)(new Vector2(widthX, widthY) + correction);
            }
            else
            {
                // The horizontal branch ignores columns and rows and lays items in one line at
                // TopPadding, each one layout width plus ColSpacing further along.
                var iwidth = (item.Layout.GetMaxBounds() - item.Layout.GetMinBounds()).x;
                item.transform.localPosition = new Vector2(iwidth * viewIndex + viewIndex * ColSpacing, TopPadding);
            }
        }

        public void AddItems(IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                AddItem(item);
            }
        }

	    public void RemoveItemAt(int index, bool destroy = false)
        {
            // Out-of-range indices are ignored.
            if (index >= _items.Count || index < 0)
                return;

            RemoveItem(_items[index], destroy);
        }

        public virtual void RemoveItem(T item, bool destroy = false)
		{
			if (item == null)
			{
				return;
			}

		    _items.Remove(item);

			if (destroy)
			{
				Destroy(item.gameObject);
			}
			else
			{
				item.transform.parent = null;
			}


		    // Active items are packed into consecutive view slots, closing the gap left by the
		    // removed item.
		    var count = 0;

		    for (var i = 0; i < _items.Count; i++)
		    {
                if (_items[i].gameObject.activeSelf)
		        {
		            ItemPositioning(count, i);
		            ++count;
		        }
		    }

		    TotalCount = count;
		    // Rows are rounded up: 5 items in 2 columns give (4 / 2) + 1 = 3 rows.
		    var rowCount = ((count - 1)/ColumnCount) + 1;

            var firstActiveItem = _items.Find(e => e.gameObject.activeInHierarchy);
            var firstItemSize = firstActiveItem != null ? firstActiveItem.GetComponent<Collider>().bounds.size : Vector3.zero;
		    // Every row is counted at the first active item's size, so this length assumes uniform
		    // rows.
		    var length = _scrollAxis == tk2dUIScrollableArea.Axes.YAxis ? firstItemSize.y : firstItemSize.x;

	        ScrollableArea.ContentLength = TopPadding + BottomPadding + rowCount*(length) + (rowCount - 1)*RowSpacing;
		}

		public virtual void Clear(bool destroy = false)
		{
			for (var i = 0; i < _items.Count; i++)
			{
				if (destroy)
				{
					Destroy(_items[i].gameObject);
				}
				else
				{
					_items[i].transform.parent = null;
				}
			}
			_items.Clear();

			// Content length falls back to the paddings alone.
			ScrollableArea.ContentLength = TopPadding + BottomPadding;
		}

        public void Sort(Comparison<T> comparsion)
        {
            _items.Sort(comparsion);
            // After reordering, each item, active or not, takes the view slot equal to its new
            // list position.
            SortItems();
        }

        public void Sort(IComparer<T> comparer)
        {
            _items.Sort(comparer);
            SortItems();
        }

        private void SortItems()
        {
            for (var i = 0; i < _items.Count; i++)
            {
                ItemPositioning(i);
            }
        }

		public void SetScrollingEnabled(bool isEnabled)
		{
			ScrollableArea.enabled = isEnabled;
		}

		public virtual void PerformItemStartDrag(BaseScrollViewItem item)
		{
			_isItemDragMode = true;
			// Scrolling is off during a drag so the pointer moves only the item.
			SetScrollingEnabled(false);

		    if (item.DragState != null)
		    {
		        item.DragState.SetActive(true);
		    }

            _dragItem = item;
            _dragItemInitPos = item.gameObject.transform.localPosition;
		    // The item is shifted along Vector3.back after its position is recorded, so the tween
		    // back returns it to its original depth as well.
		    item.gameObject.transform.Translate(Vector3.back*DetachBackShift);
		}

		public virtual void PerformItemEndDrag(BaseScrollViewItem item, DropArea dropArea)
		{
            if (item.DragState != null)
            {
                item.DragState.SetActive(false);
            }

			_isItemDragMode = false;
			SetScrollingEnabled(true);

			// A missing drop area or a rejected drop sends the dragged item back to its recorded
			// position over 0.1 seconds.
			if (dropArea == null || !dropArea.IsDropAccepted(item))
			{
				Go.to(_dragItem.transform,  .1f, new GoTweenConfig().localPosition(_dragItemInitPos, false).setEaseType(GoEaseType.ElasticInOut));
			}			
		}

		protected virtual void InvokeItemClicked(T item)
		{
			if(ItemClicked != null)
			{
				ItemClicked(item);
			}
		}

        public int TotalCount
        {
            get { return _totalCount; }
            // ItemsFiltered is raised on every assignment, even when the count is unchanged.
            set
            {
                    _totalCount = value;
                    if (ItemsFiltered != null)
                    {
                        ItemsFiltered(_totalCount);
                    }
            }
        }

	    public float ScrollableAreaContentLength
	    {
	        get
	        {
	            return ScrollableArea.ContentLength;
	        }
	    }
	}
}
