/*
 * Reports board cells under the mouse while the primary button is held, raising CellSelected each
 * time the pointer enters a different cell. It registers for per-frame updates on construction and
 * unregisters in Dispose. Initialize must supply the board view before the controller is enabled.
 */
using Minonix.Client.Core.MonoBehaviourEvents;
using Minonix.Client.Core.MonoBehaviourEvents.Listeners;
using Minonix.Client.Core.Singleton;
using System;
using UnityEngine;

namespace Minonix.Client.Battle.StoneBoard.InputControllers
{
    public class EditorInputController : IInputController, IUpdateListener
    {
        private IStoneBoardView _stoneBoardView;
        private IStoneBoardController _stoneBoardController;
        private GridPosition _selectedCell;

        public EditorInputController()
        {
            MonoSingleton<MonoBehaviourEventManager>.Instance.Subscribe(this);
        }

        public event Action<GridPosition, GridPosition> SwapEvent;

        public event Action<GridPosition> CellSelected;

        /// <summary>
        /// Starts false, so nothing is reported until a caller enables it.
        /// </summary>
        public bool Enabled { get; set; }

        public bool TutorialStepNow { get; set; }

        public void Initialize(IStoneBoardView stoneBoardView, IStoneBoardController stoneBoardController)
        {
            this._stoneBoardView = stoneBoardView;
            this._stoneBoardController = stoneBoardController;
        }

        public void Update()
        {
            if (!this.Enabled || !Input.GetMouseButton(0) || this.TutorialStepNow)
                return;
            GridPosition pos = this._stoneBoardView.GetGridPositionFromScreenPoint((Vector2) Input.mousePosition);
            // object.Equals treats two nulls as equal and otherwise uses GridPosition's value
            // equality, so holding over one cell fires once; leaving the board stores null, so
            // re-entering the same cell fires again.
            if (object.Equals(pos, this._selectedCell))
                return;
            this._selectedCell = pos;

            if (this.CellSelected == null || this._selectedCell == null)
                return;

            this.CellSelected(this._selectedCell);
        }

        public void Dispose()
        {
            if (MonoSingleton<MonoBehaviourEventManager>.Instance == null)
                return;
            MonoSingleton<MonoBehaviourEventManager>.Instance.Unsubscribe(this);
        }
    }
}
