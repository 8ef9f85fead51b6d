/*
 * Base component for one row of a scrollable list that turns raw mouse events into click, check,
 * drag and drop-area events. A press records the pointer position. Moving the pointer past a
 * distance threshold cancels the pending click. Moving it far enough in roughly the detach
 * direction detaches the item and starts a drag. While the item is detached, Update tracks which
 * drop areas contain it and reports entries and exits. On release the item reports the area it is
 * in. Each event goes first to the owning IScrollView, when one is set, and then to the item's own
 * C# events.
 */
using System;
using Minonix.Client.Gui.Core.tk2d;
using UnityEngine;
using SmartLocalization;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using UnityEngine.Events;

namespace Minonix.Client.Gui.Widgets.tk2d.ScrollView {
    /// <summary>
    /// Base class for List View or Column List View item.
    /// 
    /// If Item is active, but it can't be shown - logical error.
    /// </summary>
    [RequireComponent(typeof(Collider))]
    public abstract class BaseScrollViewItem : MonoBehaviour {
        /// <summary>
        /// Serialized but hidden in the inspector; IsCheckable also shows or hides CheckBack and
        /// CheckThumb whenever it is set.
        /// </summary>
        [SerializeField, HideInInspector]
        private bool _isCheckable;
        [SerializeField, HideInInspector]
        private bool _isChecked;
        [SerializeField]
        private GameObject _dragState;
        /// <summary>
        /// Read on every mouse event; setting it through IsDraggable also enables or disables the
        /// tk2dUIDragItemEx component.
        /// </summary>
        [SerializeField]
        protected bool _isDraggable;

        /// <summary>
        /// Fetched once in Awake. Its Enabled flag is switched on when the item detaches and off on
        /// release, so the drag component only moves the item during a drag.
        /// </summary>
        private tk2dUIDragItemEx _dragItem;
        private float _dpi;
        /// <summary>
        /// Computed once in Awake from _detachShiftCm. It serves both as the distance that cancels
        /// a click and as the minimum drag length before the item can detach.
        /// </summary>
        private float _detachShiftPx;
        /// <summary>
        /// True from the moment of detach until mouse up; Update tracks drop areas only while it is
        /// set.
        /// </summary>
        private bool _isDetached;
        private DropArea[] _dropAreas;
        /// <summary>
        /// Holds one flag per entry of _dropAreas, at the same index, marking whether the drag
        /// position is inside that area. SetDropAreas recreates it.
        /// </summary>
        private bool[] _dropAreasEnteredStates;

        /// <summary>
        /// Set on press and cleared once the pointer moves past _detachShiftPx or the item
        /// detaches. A click is raised on release only if it is still set.
        /// </summary>
        protected bool IsDown;
        protected Vector2 StartMousePosition;
        protected Collider Collider;

        public event Action<BaseScrollViewItem, DropArea> OnEnterDropArea;
        public event Action<BaseScrollViewItem, DropArea> OnExitDropArea;
        public event Action<BaseScrollViewItem> OnItemClick;
        public event Action<BaseScrollViewItem> BeginDrag;
        public event Action<BaseScrollViewItem, DropArea> OnEndDrag;
        
        public Transform Transform { get; set; }

        private tk2dUILayout _layout;
        public tk2dUILayout Layout {
            get { 
                // Looked up lazily and cached, so the layout can be read from a prefab that has
                // not run Awake.
                if (this._layout == null)
                {                    
                    this._layout = this.GetComponent<tk2dUILayout>();
                }
                return _layout;
            }
        }

        public GameObject DragState {
            get {
                return this._dragState;
            }
            set {
                this._dragState = value;
            }
        }

        public virtual bool IsDraggable {
            get {
                return this._isDraggable;
            }
            set {
                this._isDraggable = value;
                // Toggles the component's enabled switch. This is separate from its Enabled
                // property, which Awake, OnMouseDrag and OnMouseUp use during a drag.
                var dragComponent = GetComponent<tk2dUIDragItemEx>();
                if(dragComponent != null) {
                    dragComponent.enabled = value;
                }
            }
        }

        protected virtual void Awake () {
            this.Collider = this.GetComponent<Collider>();
            this._dragItem = this.GetComponent<tk2dUIDragItemEx>();
            this.Transform = this.transform;
            // Screen.dpi reports 0 when the density is unknown, so 96 is used as the fallback.
            this._dpi = Screen.dpi;
            if (this._dpi <= 0) {
                this._dpi = 96;
            }

            // Converts centimetres to pixels: 2 cm / 2.54 * 96 dpi ≈ 75.6 px. Later changes to
            // DetachShiftCm do not affect this value.
            this._detachShiftPx = this._detachShiftCm / 2.54f * this._dpi;

            // Если объект может перетаскиваться, считаем, что это объект из пула
            if (this._dragItem != null) {                
                // A draggable item keeps the drag component enabled but with its Enabled flag off
                // until it detaches. A non-draggable item has the component disabled outright.
                if (this._isDraggable) {
                    this._dragItem.Enabled = false;
                }
                else if (this._dragItem != null) {
                    this._dragItem.enabled = false;
                }
            }
        }

        protected virtual void Update () {
            if (this._isDraggable && this._isDetached && this._dropAreas != null && this._dropAreas.Length > 0) {
                var pointerPos = this.DragPosition;
                for (int i = 0; i < this._dropAreas.Length; i++) {
                    // Events fire only on a change of state, so each area reports one enter and
                    // one exit per crossing. Overlapping areas can be entered at the same time.
                    if (this._dropAreas[i].Rect.Contains(pointerPos)) {
                        if (!this._dropAreasEnteredStates[i]) {
                            this._dropAreasEnteredStates[i] = true;
                            this.InvokeOnEnterDropArea(this._dropAreas[i]);
                        }
                    } else {
                        if (this._dropAreasEnteredStates[i]) {
                            this._dropAreasEnteredStates[i] = false;
                            this.InvokeOnExitDropArea(this._dropAreas[i]);
                        }
                    }
                }
            }
        }

        protected virtual void OnMouseDrag () {
            if (this.IsDown) {                
                // Distance is measured in screen pixels from the press point. With the default
                // 75.6 px, a 76 px move cancels the click even if the item never detaches.
                if (Vector2.Distance(this.StartMousePosition, Input.mousePosition) >= this._detachShiftPx) {
                    this.IsDown = false;
                }
            }
            if (!this._isDraggable) {
                return;
            }

            if (this._isDetached) {
                return;
            }

            // Анализ векторов для того, чтобы понять - это волочение или клик
            var dVector = (Vector2)Input.mousePosition - this.StartMousePosition;
            // The angle is unsigned, from 0 to 180 degrees. With the default direction (-1,0), a
            // drag of (-100,10) gives about 5.7°, which is under 15, so the item detaches. A drag
            // of (0,-100) gives 90°, so it does not.
            var angle = Vector3.Angle(this._detachDirection, dVector);
            if (Math.Abs(dVector.magnitude) < this._detachShiftPx)
                return;
            if (angle < this._acceptableDirectionDeviation) {
                // The flags are set before the scroll view and BeginDrag are notified, so handlers
                // already see the item as detached.
                this._isDetached = true;
                this.IsDown = false;
                this._dragItem.Enabled = true;
                if(ScrollView != null) {
                    ScrollView.PerformItemStartDrag(this);
                }
                if(BeginDrag != null) {
                    BeginDrag(this);
                }
            }

        }

        protected virtual void OnMouseDown () {
            this.StartMousePosition = Input.mousePosition;
            this.IsDown = true;
        }

        protected virtual void OnMouseUp () {
            if (this._isDraggable) {
                if (this._isDetached) {
                    this.IsDown = false;
                    this._isDetached = false;
                    this._dragItem.Enabled = false;
                    if (ScrollView != null) {
                        // When several areas are flagged, the first in array order is reported. If
                        // no area is entered, or SetDropAreas was never called, null is passed.
                        var enterIndex = _dropAreasEnteredStates == null ? -1 : Array.FindIndex(_dropAreasEnteredStates, state => state);
                        var enteredArea = enterIndex == -1 ? null : _dropAreas[enterIndex];
                        ScrollView.PerformItemEndDrag(this, enteredArea);
                    }
                    if (OnEndDrag != null) {
                        var enterIndex = _dropAreasEnteredStates == null ? -1 : Array.FindIndex(_dropAreasEnteredStates, state => state);
                        var enteredArea = enterIndex == -1 ? null : _dropAreas[enterIndex];
                        OnEndDrag(this, enteredArea);
                    }
                }
            }
            // After a drag, IsDown is already false, so releasing a dragged item never counts as a
            // click.
            if (IsDown) {
                this.IsDown = false;
                this.OnClick();
            }
        }

        protected virtual void OnClick () {
            if (this._isCheckable) {
                // Toggling goes through the IsChecked setter, so the scroll view's checked-changed
                // notification runs before the click is reported.
                this.IsChecked = !this.IsChecked;
            }
            if (this.ScrollView != null) {
                this.ScrollView.PerformItemClick(this);
            }
            if (this.OnItemClick != null) {
                this.OnItemClick(this);
            }
        }

        /// <summary>
        /// Called by the pooled list when the item is added; until then ScrollView is null and only
        /// the item's own events fire.
        /// </summary>
        public virtual void SetScrollView (IScrollView scrollView) {
            this.ScrollView = scrollView;
        }

        /// <summary>
        /// ScrollView.
        /// </summary>
        /// <value>The scroll view.</value>
        public virtual IScrollView ScrollView { get; private set; }

        /// <summary>
        /// Размер объекта - всегда размер его коллайдера.
        /// 
        /// Следует запретить отмасштабирование данного 2D-объекта.
        /// </summary>
        /// <value>Размер объекта</value>
        public Vector2 Size {
            get {
                // These are world-space collider bounds, so scaling the object changes the
                // reported size.
                return this.Collider.bounds.size;
            }
        }

        /// <summary>
        /// This item shows checking (like in CbItem of standard UI).
        /// Default is false.
        /// </summary>
        /// <value><c>true</c> if this instance is checkable; otherwise, <c>false</c>.</value>
        public bool IsCheckable {
            get {
                return this._isCheckable;
            }
            set {
                this._isCheckable = value;
                if (this.CheckBack != null) {
                    this.CheckBack.SetActive(this._isCheckable);
                }
                if (this.CheckThumb != null) {
                    // The thumb is shown only when the item is both checkable and checked.
                    this.CheckThumb.SetActive(this._isCheckable && this._isChecked);
                }
            }
        }

        /// <summary>
        /// This item shows checking mark (like in CbItem of standard UI).
        /// Default is false.
        /// </summary>
        /// <value><c>true</c> if this instance is checked; otherwise, <c>false</c>.</value>
        public bool IsChecked {
            get {
                return this._isChecked;
            }
            set {
                // The scroll view is notified only when the value actually changes. CheckThumb is
                // updated here regardless of IsCheckable.
                var changed = this._isChecked != value;
                this._isChecked = value;
                if (this.CheckThumb != null) {
                    this.CheckThumb.SetActive(this._isChecked);
                }
                if (changed 
                    && this.ScrollView != null) {
                    this.ScrollView.PerformItemCheckedChanged(this);
                }
            }
        }

        [SerializeField]
        private Vector2 _detachDirection = Vector3.left;
        public Vector2 DetachDirection {
            get {
                return this._detachDirection;
            }
            set {
                this._detachDirection = value;
            }
        }

        [SerializeField]
        private float _detachShiftCm = 2;
        public float DetachShiftCm {
            get {
                return this._detachShiftCm;
            }
            set {
                this._detachShiftCm = value;
            }
        }

        [SerializeField]
        private float _acceptableDirectionDeviation = 15;
        public float AcceptableDetachDirectionDeviation {
            get {
                return this._acceptableDirectionDeviation;
            }
            set {
                this._acceptableDirectionDeviation = value;
            }
        }

        public virtual void SetDropAreas (DropArea[] areas) {
            this._dropAreas = areas;
            // The new flag array starts all false. Passing null turns off drop-area tracking in
            // Update and makes OnMouseUp report no area.
            this._dropAreasEnteredStates = this._dropAreas != null ? new bool[this._dropAreas.Length] : null;
        }

        protected virtual void InvokeOnEnterDropArea (DropArea area) {
            if (this.OnEnterDropArea != null) {
                this.OnEnterDropArea(this, area);
            }
        }

        protected virtual void InvokeOnExitDropArea (DropArea area) {
            if (this.OnExitDropArea != null) {
                this.OnExitDropArea(this, area);
            }
        }

        /// <summary>
        /// Used as index for item in list when shown through Column View list manager.
        /// Don't change it manually!
        /// </summary>
        private int _currentIndex;
        /// <summary>
        /// Set by the pooled list's AddItem to the item's position in its pool.
        /// </summary>
        public int CurrentIndex {
            get {
                return _currentIndex;
            }
            set {
                this._currentIndex = value;
            }
        }

        private int _currentItemId;
        /// <summary>
        /// Set by the pooled list to the data index the item currently shows.
        /// </summary>
        public int CurrentItemId {
            get {
                return _currentItemId;
            }
            set {
                this._currentItemId = value;
            }
        }

        // runtime object
        [HideInInspector]
        public GameObject CheckBack;
        [HideInInspector]
        public GameObject CheckThumb;
        [HideInInspector]
        public Vector3 StartPosition;

        /// <summary>
        /// Empty hook for subclasses.
        /// </summary>
        public virtual void RevertChanges () {
        }

        /// <summary>
        /// This and the other AddHandler methods attach the handler only when the event has no
        /// handlers yet. A call made while a handler is attached is ignored.
        /// </summary>
        public void AddHandlerOnBeginDrag (Action<BaseScrollViewItem> action) {
            if (this.BeginDrag == null) {
                this.BeginDrag += action;
            }
        }

        public void AddHandlerOnClick (Action<BaseScrollViewItem> action) {
            if (this.OnItemClick == null) {
                this.OnItemClick += action;
            }
        }

        public void AddHandlerOnEndDrag (Action<BaseScrollViewItem, DropArea> action) {
            if (this.OnEndDrag == null) {
                this.OnEndDrag += action;
            }
        }

        public void AddHandlerOnEnterDropArea (Action<BaseScrollViewItem, DropArea> action) {
            if (this.OnEnterDropArea == null) {
                this.OnEnterDropArea += action;
            }
        }

        public void AddHandlerOnExitDropArea (Action<BaseScrollViewItem, DropArea> action) {
            if (this.OnExitDropArea == null) {
                this.OnExitDropArea += action;
            }
        }
        
        protected virtual Vector3 DragPosition {
            get {
                // Defaults to the world-space collider centre; Update tests drop areas against
                // this point.
                return this.Collider.bounds.center;
            }
        }
    }
}
