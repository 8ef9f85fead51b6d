/*
 * Renders the stone board: it fills stones from a pool, animates swaps, blow-ups, falls and
 * destruction with completion callbacks, and converts between grid cells, world positions and
 * screen points. Timing values and an IgnoreAnimation switch shape the animations, and events
 * report swaps, matching, turn completion and enabling.
 */
using Minonix.Client.Common;
using Minonix.Client.Common.Pooling;

namespace Minonix.Client.Battle.StoneBoard
{
    public interface IStoneBoardView : IView
    {
        IStoneBoardController Controller { get; set; }

        int RowCount { get; set; }

        int ColCount { get; set; }

        int MinChainLen { get; set; }

        IObjectPool StonesPool { get; }

        bool IsEnabled { get; set; }

        float SwapDistance { get; }

        float SwapDistancePx { get; }

        bool IsAnimating { get; }

        float FallTime { get; }

        float BlowUpDelay { get; }

        float SwapTime { get; }

        float SelectionDuration { get; }

        bool IgnoreAnimation { get; set; }

        event System.Action SwapStarted;

        event System.Action SwapFinished;

        event MatchingEventHandler Matching;

        event System.Action TurnCompleted;

        event System.Action<bool> EnabledChanged;

        /// <summary>
        /// Takes the controller, the stone pool and the demolitionist together; Controller is also
        /// settable on its own.
        /// </summary>
        void Initialize(IStoneBoardController controller, IObjectPool stonesPool, IStonesDemolitionist stonesDemolitionist);

        void Fill(IStoneModel[,] stones);

        void SetStone(int row, int col, IStoneModel stoneModel);

        void SwapStones(GridPosition pos1, GridPosition pos2, bool isValid, System.Action onComplete);

        void SetSelection(GridPosition pos, bool selected);

        void BlowUpMatches(bool isCascade, System.Collections.Generic.List<Match> matches, System.Action onComplete);

        void FallStones(int[,] shifts, IStoneModel[][] fallingStones, System.Action onComplete);

        void DestroyStones(GridStone[] stones, System.Action onComplete);

        void CompleteTurn();

        IStoneView GetStone(GridPosition position);

        /// <summary>
        /// GetStone and GetPositionFromGridPosition each accept either a GridPosition or a row and
        /// column pair.
        /// </summary>
        IStoneView GetStone(int row, int col);

        UnityEngine.Vector3 GetPositionFromGridPosition(int row, int col);

        UnityEngine.Vector3 GetPositionFromGridPosition(GridPosition gridPosition);

        /// <summary>
        /// Maps a screen point back to a grid cell.
        /// </summary>
        GridPosition GetGridPositionFromScreenPoint(UnityEngine.Vector2 screenPoint);
    }
}
