/*
 * Turns board input into swap and cell selection events after being initialized with the board
 * view and controller; it can be disabled and flagged for a tutorial step.
 */
using System;

namespace Minonix.Client.Battle.StoneBoard.InputControllers
{
    public interface IInputController : IDisposable
    {
        event Action<GridPosition, GridPosition> SwapEvent;

        event Action<GridPosition> CellSelected;

        bool Enabled { get; set; }

        bool TutorialStepNow { get; set; }

        void Initialize(IStoneBoardView stoneBoardView, IStoneBoardController stoneBoardController);
    }
}
