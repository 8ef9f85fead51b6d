using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.New.DeckBuilder.Filters;
using Minonix.Client.Gui.Views.New.DeckBuilder.Sorting;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using UnityEngine;

namespace Minonix.Client.Gui.Widgets.tk2d.PoolList
{
    /// <summary>
    /// Paged list of card views made once from Prefab (CountOnPage of them, laid out in rows) and
    /// refilled for each page from the data, filtered and sorted by the chosen filter type. Cards
    /// can be clicked and dragged onto the deck's drop areas (the deck slots, then the main area).
    /// </summary>
    public abstract class FiltredPoolList<TView, TData> : global::Scripts.Common.View where TView : BaseScrollViewItem
    {
        [SerializeField]
        private int _countOnPage = 8;
        [SerializeField]
        private int _columnCount = 4;
        [SerializeField]
        private Vector2 _itemStep = new Vector2(2.4f, 3.4f);
        [SerializeField]
        protected ContentSwitcherBar _contentSwitcherBar;
        [SerializeField]
        protected DeckView _deck;
        [SerializeField]
        protected DropArea _mainDropArea;

        private readonly Dictionary<CardFilterType, ICardFilterStrategy<TData>> _filters = new Dictionary<CardFilterType, ICardFilterStrategy<TData>>();
        private readonly Dictionary<CardFilterType, ICardComparer<TData>> _comparers = new Dictionary<CardFilterType, ICardComparer<TData>>();
        private CardFilterType _filterType = CardFilterType.All;

        protected readonly List<DropArea> _dropAreas = new List<DropArea>();
        protected List<TData> _itemsData;
        protected List<TData> _itemsFilteredData;
        protected bool _inited;
        protected bool _filled;
        protected BaseScrollViewItem _dragItem;
        protected Vector3 _dragItemInitPos;

        public List<TView> Items { get; private set; }

        protected int CountOnPage
        {
            get { return _countOnPage; }
        }

        protected abstract GameObject Prefab { get; }

        internal virtual void Init(List<TData> dataList)
        {
            _itemsData = dataList;
            _itemsFilteredData = null;
        }

        internal abstract void InitList(int pageNumber);

        internal abstract void ReturnCard(TView item, bool animate = false);

        internal virtual void SetDraggingActive(bool isActive)
        {
            foreach (var item in Items)
            {
                item.IsDraggable = isActive;
            }
        }

        public void OnFilter(CardFilterType filterType)
        {
            _filterType = filterType;
            _filled = false;
            if (_inited)
            {
                Fill();
            }
        }

        /// <summary>
        /// Filters and sorts the data, sizes the page bar and shows the first page; an inactive
        /// list waits until it is shown.
        /// </summary>
        protected virtual void Fill()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            Filter();
            Sorting();
            if (_itemsData != null)
            {
                _contentSwitcherBar.Init(Mathf.CeilToInt((float)_itemsFilteredData.Count / CountOnPage), 0);
            }
            InitList(0);
            _filled = true;
        }

        protected virtual void InitializeFilters(Dictionary<CardFilterType, ICardFilterStrategy<TData>> filters)
        {
        }

        protected virtual void InitializeComparers(Dictionary<CardFilterType, ICardComparer<TData>> comparers)
        {
        }

        protected void Filter()
        {
            ICardFilterStrategy<TData> strategy;
            _itemsFilteredData = _itemsData != null && _filters.TryGetValue(_filterType, out strategy)
                ? _itemsData.Where(strategy.Available).ToList()
                : _itemsData;
        }

        protected void Sorting()
        {
            ICardComparer<TData> comparer;
            if (_itemsFilteredData != null && _comparers.TryGetValue(_filterType, out comparer))
            {
                _itemsFilteredData.Sort(comparer.Compare);
            }
        }

        /// <summary>
        /// Hooks the view's click and drag events to this list (once) and gives it the drop areas.
        /// </summary>
        protected virtual void InitItemData(TView item)
        {
            item.OnItemClick -= OnItemClickHandler;
            item.OnItemClick += OnItemClickHandler;
            item.BeginDrag -= OnBeginDragHandler;
            item.BeginDrag += OnBeginDragHandler;
            item.OnEndDrag -= OnEndDragHandler;
            item.OnEndDrag += OnEndDragHandler;
            item.OnEnterDropArea -= OnEnterDropArea;
            item.OnEnterDropArea += OnEnterDropArea;
            item.OnExitDropArea -= OnExitDropArea;
            item.OnExitDropArea += OnExitDropArea;
            item.SetDropAreas(_dropAreas.ToArray());
        }

        /// <summary>
        /// The view stops reporting clicks until the caller hooks it again (after its popup hides).
        /// </summary>
        protected virtual void OnItemClickHandler(BaseScrollViewItem scrollItem)
        {
            scrollItem.OnItemClick -= OnItemClickHandler;
        }

        /// <summary>
        /// The dragged view is remembered with the place it left, so it can fly back there.
        /// </summary>
        protected virtual void OnBeginDragHandler(BaseScrollViewItem item)
        {
            _dragItem = item;
            _dragItemInitPos = item.Transform.localPosition;
            if (item.DragState != null)
            {
                item.DragState.SetActive(true);
            }
        }

        protected virtual void OnEndDragHandler(BaseScrollViewItem item, DropArea dropArea)
        {
        }

        protected virtual void OnEnterDropArea(BaseScrollViewItem baseScrollViewItem, DropArea dropArea)
        {
        }

        protected virtual void OnExitDropArea(BaseScrollViewItem baseScrollViewItem, DropArea dropArea)
        {
        }

        /// <summary>
        /// Puts a new view in the place of the one at index (the dragged one keeps moving on its own).
        /// </summary>
        protected void AddItemNew(TView item, int index)
        {
            Items[index] = item;
            InitItemData(item);
        }

        protected override void Awake()
        {
            base.Awake();
            InitializeFilters(_filters);
            InitializeComparers(_comparers);

            if (_deck != null)
            {
                _dropAreas.AddRange(_deck.Items.Select(slot => slot.Settings.DropArea));
            }
            if (_mainDropArea != null)
            {
                _dropAreas.Add(_mainDropArea);
            }

            Items = new List<TView>();
            for (int i = 0; i < CountOnPage; i++)
            {
                var item = Instantiate(Prefab).GetComponent<TView>();
                item.transform.parent = transform;
                item.transform.localPosition = new Vector3(i % _columnCount * _itemStep.x, -(i / _columnCount) * _itemStep.y, 0);
                item.CurrentIndex = i;
                item.gameObject.SetActive(false);
                Items.Add(item);
            }
            _contentSwitcherBar.PageChanged += InitList;
        }

        /// <summary>
        /// A list given its data while inactive fills when it is shown.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            if (_inited && !_filled)
            {
                Fill();
            }
        }

        protected override void OnDestroy()
        {
            _contentSwitcherBar.PageChanged -= InitList;
            base.OnDestroy();
        }
    }
}
