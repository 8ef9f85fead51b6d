/*
 * Turns mouse or touch input on the stone board into swap and selection requests. A press records
 * the cell and the pointer position. Dragging past the view's swap distance asks for a swap with
 * the neighbour in that direction. A release on the pressed cell selects it or swaps it with the
 * current selection. The selection is mirrored from the controller's StoneSelectionChanged event,
 * which Initialize subscribes to and Dispose removes.
 */
using Minonix.Client.Core.MonoBehaviourEvents;
using Minonix.Client.Core.MonoBehaviourEvents.Listeners;
using Minonix.Client.Core.Singleton;
using System;
using UnityEngine;

namespace Minonix.Client.Battle.StoneBoard.InputControllers
{
    public class TouchInputController : IInputController, IUpdateListener
    {
        private IStoneBoardView _stoneBoardView;
        private IStoneBoardController _stoneBoardController;
        /// <summary>
        /// Cell under the last press; it is cleared once a swipe or release has used it, so one
        /// press gives at most one action.
        /// </summary>
        private GridPosition _downCell;
        private Vector2 _startMousePos;
        /// <summary>
        /// Changed only by the controller's StoneSelectionChanged event, not by SelectCell here.
        /// </summary>
        private GridPosition _firstSelectedCell;
        private bool _enabled;

        public TouchInputController()
        {
            MonoSingleton<MonoBehaviourEventManager>.Instance.Subscribe(this);
            this.Enabled = true;
        }

        public event Action<GridPosition, GridPosition> SwapEvent;

        public event Action<GridPosition> CellSelected;

        public bool Enabled
        {
            get { return this._enabled; }
            set { this._enabled = value; }
        }

        public bool TutorialStepNow { get; set; }

        public void Dispose()
        {
            if (MonoSingleton<MonoBehaviourEventManager>.Instance != null)
                MonoSingleton<MonoBehaviourEventManager>.Instance.Unsubscribe(this);
            if (this._stoneBoardController == null)
                return;
            this._stoneBoardController.StoneSelectionChanged -= this.StoneBoardControllerOnStoneSelectionChanged;
        }

        public void Initialize(IStoneBoardView stoneBoardView, IStoneBoardController stoneBoardController)
        {
            this._stoneBoardView = stoneBoardView;
            this._stoneBoardController = stoneBoardController;
            this._stoneBoardController.StoneSelectionChanged += this.StoneBoardControllerOnStoneSelectionChanged;
        }

        public void Update()
        {
            // Reads the controller, and Enabled starts true, so Initialize must run before the
            // first update.
            if (!this.Enabled || !this._stoneBoardController.InputAllowed || this.TutorialStepNow)
                return;

            RaycastHit hit;
            // A ray that hits any collider other than those named Solid or TutorialBackground
            // blocks input for this frame; hitting nothing lets input through.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && !hit.transform.name.Equals("Solid") && !hit.transform.name.Equals("TutorialBackground"))
            {
                return;
            }

            if (Input.GetMouseButtonDown(0))
            {
                this._downCell = this._stoneBoardView.GetGridPositionFromScreenPoint((Vector2) Input.mousePosition);
                this._startMousePos = (Vector2) Input.mousePosition;
                // Returns so the press frame is never treated as a drag or a release.
                return;
            }
            else if (Input.GetMouseButton(0) && this._downCell != null)
            {
                Vector2 vector2 = (Vector2) Input.mousePosition - this._startMousePos;
                // Horizontal is tested first, so a diagonal drag past the threshold on both axes
                // swaps sideways. With a 30 px threshold, a drag of (40, 35) swaps with the right
                // neighbour and (10, -31) with the lower one.
                if (Mathf.Abs(vector2.x) >= this._stoneBoardView.SwapDistancePx)
                {
                    this.Swap(this._downCell,
                        vector2.x > 0f ? GridPosition.GetRight(this._downCell) : GridPosition.GetLeft(this._downCell));
                    this._downCell = null;
                }
                else if (Mathf.Abs(vector2.y) >= this._stoneBoardView.SwapDistancePx)
                {
                    this.Swap(this._downCell,
                        vector2.y > 0f ? GridPosition.GetUpper(this._downCell) : GridPosition.GetLower(this._downCell));
                    this._downCell = null;
                }
            }

            if (!Input.GetMouseButtonUp(0))
                return;

            if (this._downCell == null)
                return;
            GridPosition gridPositionFromScreenPoint =
                this._stoneBoardView.GetGridPositionFromScreenPoint((Vector2) Input.mousePosition);
            // Only a release on the pressed cell counts as a tap; releasing elsewhere or off the
            // board just drops the press.
            if (gridPositionFromScreenPoint != null && gridPositionFromScreenPoint.Equals(this._downCell))
            {
                if (this._firstSelectedCell == null)
                {
                    this.SelectCell(this._downCell);
                }
                else
                {
                    // With a selection present, an allowed pair swaps; otherwise the tapped cell
                    // is requested as the new selection.
                    var isAllowedSwap = this._stoneBoardController.IsAllowedSwap(_firstSelectedCell, gridPositionFromScreenPoint);

                    if (isAllowedSwap)
                        Swap(_firstSelectedCell, gridPositionFromScreenPoint);
                    else
                        SelectCell(gridPositionFromScreenPoint);
                }
            }
            this._downCell = null;
        }

        private void StoneBoardControllerOnStoneSelectionChanged(GridPosition oldSelection, GridPosition newSelection)
        {
            _firstSelectedCell = newSelection;
        }

        private void Swap(GridPosition src, GridPosition dest)
        {
            if (this.SwapEvent != null)
                this.SwapEvent(src, dest);
        }

        private void SelectCell(GridPosition pos)
        {
            if (this.CellSelected == null)
                return;
            this.CellSelected(pos);
        }
    }
}
