/*
 * Generic base for a looping, draggable list of item views of type T bound to data of type U. Item
 * instances are made from a prefab and registered with AddItem; InitializeList then stores the
 * data, measures the screen at a set camera distance in parent-local units, derives the unit
 * spacing and bounds, and links the items into a ring of neighbours. Pointer input, gated by
 * ScrollByFinger, passes each drag frame's delta to every item; on release the list either pushes
 * a fixed step plus a snap to centre or hands off a sliding distance, enlarged for fast flicks.
 * The central item is the one whose ItemId equals the configured central index. Items must be
 * added before InitializeList, since the bounds and links use the item count at that time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Minonix.Client.Gui.Widgets.CircularScrollingList
{
    public abstract class CircleListCtrl<T, U> : MonoBehaviour, ICircleList<U> where T : CircleListItem<U>
    {

        /// <summary>
        /// Template cloned by CreateItemInstance; clones are not registered until passed to
        /// AddItem.
        /// </summary>
        public T ItemPrefab;

        private List<T> _circleListItems = new List<T>();
        public List<T> Items {get { return _circleListItems; } }

        private List<U> _circleListItemsData = new List<U>();
        public List<U> ItemsData { get { return _circleListItemsData; } }


        /// <summary>
        /// Compared against each item's ItemId to find the central item.
        /// </summary>
        [SerializeField] private int _centralItemIndex = 1;

        [SerializeField] private float _canvasDistance = 100;

        /// <summary>
        /// Screen half-extent is divided by this to get the spacing between items; InitDivideFactor
        /// adjusts it once for the screen's aspect ratio.
        /// </summary>
        [SerializeField] private float _divideFactor = 2;

        [SerializeField] private int _slidingFrames = 35;

        [SerializeField, Range(0f, 1f)] private float _slidingFactor = 0.2f;

        [SerializeField, Range(-1f, 1f)] private float _angularity = 0.3f;

        [SerializeField] private float _scaleFactor = 0.32f;

        [SerializeField] private bool _alignToCenter = false;
        [SerializeField] private bool _scrollByFinger;
        [SerializeField] private CircleListScrollDirection _direction;
        
		/// <summary>
		/// Raised after a slide when AlignToCenter is on and cleared by AlignToCenterSlide; read
		/// through NeedToAlignToCenter.
		/// </summary>
		private bool _needToAlignToCenter = false;

		private bool _isTouchingDevice;
        private Vector3 _startInputPosL;
        private Vector3 _lastInputPosL;
        private Vector3 _currentInputPosL;
        private Vector3 _deltaInputPosL;
        /// <summary>
        /// Drag frames since the last press; fewer than 15 lets a release count as a fast flick.
        /// </summary>
        private int _numofSlideFrames;

        private float _dpi;
        private float _detachShiftCm = 0.5f;
        private float _detachShiftPx;
		
		private tk2dCamera _tk2dCamera;
        private bool _isInited;
        /// <summary>
        /// Replaced with an empty dictionary on every InitializeList call.
        /// </summary>
        public Dictionary<int, Vector3> ItemsStartPositions { get; set; }

        public Vector2 CanvasMaxPosL { get; private set; }
        public Vector2 UnitPosL { get; private set; }
        public Vector2 LowerBoundPosL { get; private set; }
        public Vector2 UpperBoundPosL { get; private set; }
        public Vector2 RangeBoundPosL { get; private set; }
        public Vector2 ShiftBoundPosL { get; private set; }

        public float ChangeCurrentItemPercent { get { return 1.1f; } }
        public int CentralItemIndex { get { return _centralItemIndex; } }
        public CircleListScrollDirection Direction { get { return _direction; } }
        public float ScaleFactor { get { return _scaleFactor; } }
        public float SlidingFactor { get { return _slidingFactor; } }
        public int SlidingFrames { get { return _slidingFrames; } }
        public float Angularity { get { return _angularity; } }
        public bool AlignToCenter { get { return _alignToCenter; } }
        public bool NeedToAlignToCenter { get { return _needToAlignToCenter; } }
        public int CircleListItemsCount { get { return _circleListItems.Count; } }
        public int CircleListItemsDataCount { get { return _circleListItemsData.Count; } }
        public float DetachShiftPx { get { return _detachShiftPx; } }

        public bool ScrollByFinger
        {
            get { return _scrollByFinger; }
            set { _scrollByFinger = value; }
        }

        public T CreateItemInstance()
        {
            T instance = Object.Instantiate(ItemPrefab);

            return instance;
        }

        /// <summary>
        /// A duplicate is logged and rejected; accepted items are parented under this list.
        /// </summary>
        public virtual void AddItem(T item)
        {
            if (_circleListItems.Contains(item))
            {
                Debug.LogError("Item already exists.");
                return;
            }

            item.transform.parent = this.transform;
            _circleListItems.Add(item);
            return;
        }

        private void Awake()
        {
            // Platforms not listed keep the default false.
            switch (Application.platform)
            {
                case RuntimePlatform.WindowsEditor:
                    _isTouchingDevice = false;
                    break;
                case RuntimePlatform.IPhonePlayer:
                case RuntimePlatform.Android:
                    _isTouchingDevice = true;
                    break;
            }

            CalculateDetachShift();
        }

        private void CalculateDetachShift()
        {
            _dpi = Screen.dpi;
            // Screen.dpi is 0 when the device cannot report it, so 96 is used then.
            if (_dpi <= 0)
            {
                _dpi = 96;
            }
            // Converts 0.5 cm to pixels, e.g. 0.5 / 2.54 * 96 ≈ 18.9 px.
            _detachShiftPx = (_detachShiftCm / 2.54f) * _dpi;
        }

        public virtual void InitializeList(List<U> circleListItemsData)
        {
            ItemsStartPositions = new Dictionary<int, Vector3>();
            // The caller's list is kept by reference, so later changes to it show through
            // GetItemData.
            _circleListItemsData = circleListItemsData;

            CreateList();
        }

        private void CreateList()
        {
            InitDivideFactor();
            // World-space size of the screen at _canvasDistance: top-right corner minus
            // bottom-left corner.
            CanvasMaxPosL = Camera.main.ScreenToWorldPoint(
                new Vector3(
                    Camera.main.pixelWidth,
                    Camera.main.pixelHeight,
                    _canvasDistance)) -
                            Camera.main.ScreenToWorldPoint(new Vector3(0f, 0f, _canvasDistance));
            // Halved and divided by the parent's scale to give half-extents in parent-local units,
            // e.g. width 20 with parent scale 0.5 gives 20 / (2 * 0.5) = 20.
            CanvasMaxPosL = new Vector2(
                CanvasMaxPosL.x/(2f*transform.parent.lossyScale.x),
                CanvasMaxPosL.y/(2f*transform.parent.lossyScale.y));
            // Spacing between neighbours, e.g. half-extent 20 with divide factor 2 gives 10.
            UnitPosL = CanvasMaxPosL/_divideFactor;
            // Integer division: with 5 items -5/2 is -2, so lower is -3 units and upper is 5/2 + 1
            // = 3 units, with a 5-unit range.
            LowerBoundPosL = UnitPosL*(-1*_circleListItems.Count/2 - 1);
            UpperBoundPosL = UnitPosL*(_circleListItems.Count/2 + 1);
            RangeBoundPosL = UnitPosL*_circleListItems.Count;
            ShiftBoundPosL = UnitPosL*0.3f;

            InitializeListItems();

        }

		void InitDivideFactor()
		{
		    // Runs once per component; later InitializeList calls reuse the adjusted factor.
		    if (_isInited)
		    {
		        return;
		    }

		    if (_tk2dCamera == null)
		    {
		        _tk2dCamera = FindObjectOfType<tk2dCamera>();
		    }
            float designRatio = (float)_tk2dCamera.nativeResolutionWidth / _tk2dCamera.nativeResolutionHeight;
			float deviceRatio = (float)Screen.width / Screen.height;
			
			if (deviceRatio < designRatio) // ( 1136/640  < 800/480) 
			{ 
				// Example with a 960x640 native size (1.5) on a 4:3 device (1.333): factor 1.125,
				// so 2 becomes 2 - 0.125 = 1.875, giving wider spacing.
				float factor = designRatio / deviceRatio; 
				_divideFactor = factor > 1 ? 
					_divideFactor - (factor - 1) : 1;
			} 
			else if (deviceRatio > designRatio) // ( 1136/640 > 1024/768) 
			{ 
				float factor = deviceRatio / designRatio; 
				// Example with a 1.5 native ratio on a 16:9 device (1.778): factor 1.185, so 2
				// becomes about 2.37, placing items closer together.
				_divideFactor = _divideFactor *= factor;
			}
			
		    _isInited = true;
		}

        /// <summary>
        /// Unity calls these only for clicks on a collider on this object; MouseDown and the others
        /// check ScrollByFinger again, so they can also be called directly.
        /// </summary>
        protected virtual void OnMouseDown()
        {
            if (_scrollByFinger)
            {
                MouseDown();
            }
        }

        protected virtual void OnMouseUp()
        {
            if (_scrollByFinger)
            {
                MouseUp();
            }
        }

        protected virtual void OnMouseDrag()
        {
            if (_scrollByFinger)
            {
                MouseDrag();
            }
        }

        void SetSlidingEffect()
        {
            Vector3 moveDistanceL = _deltaInputPosL;
            // Fast means under 15 drag frames and a total press-to-last travel over two thirds of
            // the half-extent on the scroll axis.
            bool isFastSliding = IsFastSliding(_numofSlideFrames, _lastInputPosL - _startInputPosL);

            if (isFastSliding)
            {
                // A flick multiplies the last frame's delta by 5 and doubles the frames, e.g. 35
                // becomes 70.
                moveDistanceL *= 5;
            }

            int slidingFrames = isFastSliding ? _slidingFrames * 2 : _slidingFrames;

            // Both branches give the items the same distance; only the align branch raises the
            // flag.
            if (_alignToCenter)
            {
                foreach (T circleListItem in _circleListItems)
                {
                    circleListItem.SetSlidingDistance(moveDistanceL, slidingFrames);
                }
                _needToAlignToCenter = true;
            }
            else
            {
                foreach (var circleListItem in _circleListItems)
                {
                    circleListItem.SetSlidingDistance(moveDistanceL, slidingFrames);
                }
            }
        }

        bool IsFastSliding(int frames, Vector3 distance)
		{
			if(frames < 15)
            {
                switch (_direction)
                {
                    case (CircleListScrollDirection.Horizontal):
                        if (Mathf.Abs(distance.x) > (CanvasMaxPosL.x * 2/ 3))
                        {
                            return true;
                        }
                        return false;
                    case (CircleListScrollDirection.Vertical):
                        if (Mathf.Abs(distance.y) > (CanvasMaxPosL.y * 2/ 3))
                        {
                            return true;
                        }
                        return false;
                    // Any other direction is never treated as fast.
                    default:
						break;
                }
			}
			return false;
		}
		
        public void AlignToCenterSlide()
        {
            Vector3 distance = FindDeltaPositionToCenter();

            foreach (T circleListItem in _circleListItems)
            {
                // Snapping uses half the sliding frames, e.g. 17 for the default 35.
                circleListItem.SetSlidingDistance(distance, _slidingFrames/2);
            }
            _needToAlignToCenter = false;
        }

        /// <summary>
        /// Picks the item closest to zero on the scroll axis and returns the negation of its
        /// coordinate, so moving all items by it centres that item; e.g. items at x = -3, 1.5, 6
        /// give -1.5.
        /// </summary>
        private Vector3 FindDeltaPositionToCenter()
        {
            float shortestDist = Mathf.Infinity;
            switch (_direction)
            {
                case CircleListScrollDirection.Vertical:
                    float dis;
                    for (int i = 0; i < _circleListItems.Count; i++)
                    {
                        dis = -_circleListItems[i].transform.localPosition.y;
                        if (Mathf.Abs(dis) < Mathf.Abs(shortestDist))
                        {
                            shortestDist = dis;
                        }
                    }
                    Vector3 distance = new Vector3(0f, shortestDist, 0f);
                    
                    return distance;
                case CircleListScrollDirection.Horizontal:
                    for (int i = 0; i < _circleListItems.Count; i++)
                    {
                        dis = -_circleListItems[i].transform.localPosition.x;
                        if (Mathf.Abs(dis) < Mathf.Abs(shortestDist))
                        {
                            shortestDist = dis;
                        }
                    }
                    Vector3 distanceHorisontal = new Vector3(shortestDist, 0f, 0f);
                    
                    return distanceHorisontal;
            }
            // Directions other than vertical and horizontal get no shift.
            return Vector3.zero;
        }

        private Vector3 DivideComponent(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
        }

        public void NextContent()
        {
            for (int i = 0; i < _circleListItems.Count; i++)
            {
                // Both moves pass one unit; only the boolean differs between next and last.
                _circleListItems[i].UnitMove(1, true);
            }
        }

        public void LastContent()
        {
            for (int i = 0; i < _circleListItems.Count; i++)
            {
                _circleListItems[i].UnitMove(1, false);
            }
        }

        protected virtual void InitializeListItems()
        {
            for (int i = 0; i < _circleListItems.Count; i++)
            {
                // Neighbours wrap around: the first item's previous is the last, and the last
                // item's next is the first; a single item is its own neighbour.
                var prev = i == 0 ?
                    _circleListItems[_circleListItems.Count - 1]
                    : _circleListItems[i - 1];

                var next = i == _circleListItems.Count - 1 ?
                    _circleListItems[0]
                    : _circleListItems[i + 1];

                _circleListItems[i].Initialize((ICircleList<U>)this, prev, next, i);
            }
        }

        public U GetItemData(int id)
        {
            // Indexes the data list directly; an id outside it throws ArgumentOutOfRangeException.
            return _circleListItemsData[id];
        }

        public virtual void MouseDown()
        {
            if (!_scrollByFinger) return;
            _lastInputPosL = Camera.main.ScreenToWorldPoint(
                new Vector3(Input.mousePosition.x, Input.mousePosition.y, _canvasDistance));
            // Divides by this object's own lossy scale, unlike CreateList, which divides by the
            // parent's.
            _lastInputPosL = DivideComponent(_lastInputPosL, transform.lossyScale);
            _startInputPosL = _lastInputPosL;
            // Resets the frame count and delta, so a press without a drag gives a zero slide on
            // release.
            _numofSlideFrames = 0;
            _deltaInputPosL = Vector3.zero;
        }

        public virtual void MouseUp()
        {
            if (!_scrollByFinger) return;
            // Only the x delta of the last drag frame is tested, whatever the scroll direction;
            // over 0.5 units every item gets a 6-unit push in the drag direction plus the snap,
            // e.g. delta -0.8 with the nearest item at x = 1.2 gives -6 - 1.2 = -7.2.
            if (Mathf.Abs(_deltaInputPosL.x) > 0.5f)
            {
                Vector3 deltaInputPosL = FindDeltaPositionToCenter();
                int moveDirection = 1;
                if (_deltaInputPosL.x < 0)
                    moveDirection = -1;
                for (int i = 0; i < _circleListItems.Count; i++)
                {
                    _circleListItems[i].SetSlidingDistance(
                        new Vector3(moveDirection * 6, 0f, 0f) + deltaInputPosL,
                        _slidingFrames);
                }
                // Cleared so a later release without a drag does not repeat the push.
                _deltaInputPosL = Vector3.zero;
            }
            else
            {
                SetSlidingEffect();
            }
        }

        public virtual void MouseDrag()
        {
            if (!_scrollByFinger) return;
            _currentInputPosL = Camera.main.ScreenToWorldPoint(
                new Vector3(Input.mousePosition.x, Input.mousePosition.y, _canvasDistance));
            _currentInputPosL = DivideComponent(_currentInputPosL, transform.lossyScale);
            // The delta is per drag callback, not since the press, and every item moves by it.
            _deltaInputPosL = _currentInputPosL - _lastInputPosL;
            for (int i = 0; i < _circleListItems.Count; i++)
            {
                _circleListItems[i].UpdatePosition(_deltaInputPosL);
            }
            _lastInputPosL = _currentInputPosL;
            // Counted per drag callback; IsFastSliding reads it on release.
            _numofSlideFrames++;
        }

        public U GetCentralItemData()
        {
            for (var i = 0; i < _circleListItems.Count; i++)
            {
                if (_circleListItems[i].ItemId == _centralItemIndex)
                {
                    return _circleListItems[i].CurrentItemData;
                }
            }
            // When no item has the central id, default(U) is returned, which is null for reference
            // types.
            return default(U);
        }

        public T GetCentralItem()
        {
            foreach (T item in _circleListItems)
            {
                if (item.ItemId == _centralItemIndex)
                {
                    return item;
                }
            }

            return null;
        }

        public void MoveAllOn(bool upRight)
        {
            foreach (var circleListItem in _circleListItems)
            {
                circleListItem.MoveOn(upRight);
            }
        }

        /// <summary>
        /// Either destroys the items or detaches them to the scene root; the data list and the ring
        /// links are left untouched.
        /// </summary>
        public virtual void Clear(bool destroy = false)
        {

            for (int i = 0; i < _circleListItems.Count; i++)
            {
                if (destroy)
                {
                    Destroy(_circleListItems[i].gameObject);
                }
                else
                {
                    _circleListItems[i].transform.parent = null;
                }
            }
            _circleListItems.Clear();
        }
    }
}
