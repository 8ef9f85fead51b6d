/*
 * Renders a match-three stone grid and animates each board change that the controller asks for. A
 * two-dimensional array of pooled stone views mirrors the board by row and column, with row 0 at
 * the top. Each operation (swap, blow-up, destroy, fall) updates that array along with the tweens
 * it starts, and reports completion through a callback. Initialize must run first: it allocates
 * the array from the row and column counts, computes the pixel swap threshold and links the
 * demolitionist, whose per-match event is relayed as Matching. IgnoreAnimation drops every
 * duration to zero and turns most moves into instant position changes.
 */
using System.Collections.Generic;
using Minonix.Client.Common;
using Minonix.Client.Common.Pooling;
using Minonix.Core.Logger;
using DG.Tweening;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Battle.StoneBoard
{
    public class StoneBoardView : MonoBehaviour, IStoneBoardView, IView
    {
        public event MatchingEventHandler Matching;
        public event System.Action SwapStarted;
        public event System.Action SwapFinished;
        public event System.Action TurnCompleted; 

        /// <summary>
        /// Grid size used when Initialize allocates the stone array. Changing RowCount or ColCount
        /// afterwards does not resize the array, though FallStones, OnDrawGizmos and the geometry
        /// methods read the new values.
        /// </summary>
        [SerializeField] private int _rowCount = 5;
        [SerializeField] private int _colCount = 8;
        [SerializeField] private int _minChainLen = 3;
        [TooltipAttribute("units")]
        [SerializeField] private float _swapDistance;
        [SerializeField] private float _swapTime;
        [SerializeField] private Ease _selectionEase;
        [SerializeField] private float _selectionScale;
        [SerializeField] private float _selectionDuration;
        [SerializeField] private Vector2 _cellSize = Vector2.one;
        [SerializeField] private float _fallTime;
        [SerializeField] private float _blowUpDelay = 0.25f;
        [SerializeField] private ComboIndicator _comboIndicator;
        [Tooltip("Darkens field in an inactive state.")]
        [SerializeField] protected GameObject _shadow;

        /// <summary>
        /// Set back to null when a swap sequence finishes.
        /// </summary>
        private GridPosition _selectedCell;
        private Vector2 _startMousePos;
        /// <summary>
        /// Indexed [row, column]. A null entry is a cell whose view has been handed to the
        /// demolitionist and not yet refilled by FallStones.
        /// </summary>
        private IStoneView[,] _stones;
        private IStonesDemolitionist _stonesDemolitionist;
        private bool _isEnabled;

        public IObjectPool StonesPool { get; private set; }
        public IStoneBoardController Controller { get; set; }

        public int RowCount
        {
            get { return _rowCount; }
            set { _rowCount = value; }
        }

        public int ColCount
        {
            get { return _colCount; }
            set { _colCount = value; }
        }

        public int MinChainLen
        {
            get { return _minChainLen; }
            set { _minChainLen = value; }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                // Returning on an unchanged value keeps EnabledChanged from firing twice for the
                // same state.
                if (_isEnabled == value)
                    return;

                _isEnabled = value;

                if (_shadow != null)
                {
                    // The shadow is shown while the board is disabled and hidden while it is
                    // enabled.
                    _shadow.SetActive(!_isEnabled);
                }

                if (EnabledChanged != null)
                {
                    EnabledChanged.Invoke(_isEnabled);
                }
            }
        }

        public float SwapDistance { get { return _swapDistance; } }
        public float SwapDistancePx { get; private set; }
        /// <summary>
        /// Input is closed while an animation runs, so the board counts as animating exactly when
        /// the controller disallows input; CompleteTurn reopens it.
        /// </summary>
        public bool IsAnimating { get { return !Controller.InputAllowed; } }
        /// <summary>
        /// Each timing getter returns zero under IgnoreAnimation, so tweens built with these values
        /// finish at once.
        /// </summary>
        public float FallTime { get { return IgnoreAnimation ? 0 : _fallTime; } }
        public float BlowUpDelay { get { return IgnoreAnimation ? 0 : _blowUpDelay;} }
        public float SwapTime { get { return IgnoreAnimation ? 0 : _swapTime; } }
        public float SelectionDuration { get { return IgnoreAnimation ? 0 : _selectionDuration; } }
        public bool IgnoreAnimation { get; set; }

        public event System.Action<bool> EnabledChanged;

        public void Initialize(IStoneBoardController controller, IObjectPool stonesPool, IStonesDemolitionist stonesDemolitionist)
        {
            Controller = controller;
            StonesPool = stonesPool;
            _stonesDemolitionist = stonesDemolitionist;
            // Unsubscribed again in OnDestroy.
            _stonesDemolitionist.MatchBlowingUp += MatchBlowingUpHandler;

            _stones = new IStoneView[_rowCount, _colCount];

            // An orthographic camera shows 2 × orthographicSize world units across Screen.height
            // pixels, so this scales world units to pixels. For example, 0.5 units on a 1080-pixel
            // screen with size 5 gives 0.5 × 1080 / 10 = 54 px.
            SwapDistancePx = _swapDistance * Screen.height / (Camera.main.orthographicSize * 2);

            // Going through the property hides the shadow and raises EnabledChanged, because the
            // field starts out false.
            IsEnabled = true;
        }

        /// <summary>
        /// The demolitionist calls this once per match index as it blows matches up, so Matching
        /// fires in match order; the combo indicator is skipped when animations are off.
        /// </summary>
        private void MatchBlowingUpHandler(bool isCascade, List<Match> matches, IStoneView[][] stonesViews, int matchIndex)
        {
            if (Matching != null)
                Matching.Invoke(isCascade, matches[matchIndex]);

            if (!IgnoreAnimation)
                _comboIndicator.Show(matches[matchIndex], stonesViews[matchIndex]);
        }

        /// <summary>
        /// Walks the model's own bounds, so the model must be no larger than the allocated grid.
        /// </summary>
        public void Fill(IStoneModel[,] stones)
        {
            for (int i = 0; i < stones.GetLength(0); i++)
            {
                for (int j = 0; j < stones.GetLength(1); j++)
                    SetStone(i, j, stones[i, j]);
            }
        }

        public void SetStone(int row, int col, IStoneModel stoneModel)
        {
            // An existing view goes back to the pool first, so refilling a cell does not leak
            // pooled objects.
            if (_stones[row, col] != null)
                StonesPool.ReleaseObject(_stones[row, col].gameObject);

            var stoneGo = StonesPool.GetObject();
            var stoneView = stoneGo.GetComponent<IStoneView>();
            _stones[row, col] = stoneView;
            stoneGo.transform.parent = transform;
            // Parenting to the board makes the local grid coordinates from
            // GetPositionFromGridPosition apply.
            stoneGo.transform.localPosition = GetPositionFromGridPosition(row, col);
            stoneView.Init(stoneModel.Color, stoneModel.Type);
        }

        public void SwapStones(GridPosition pos1, GridPosition pos2, bool isValid, System.Action onComplete)
        {
            if (SwapStarted != null)
                SwapStarted.Invoke();

            // This touches every cell, so the grid must be fully populated when a swap starts.
            ClearStonesText();

            var stone1 = _stones[pos1.Row, pos1.Col] as MonoBehaviour;
            var stone2 = _stones[pos2.Row, pos2.Col] as MonoBehaviour;

            // The as casts yield null for an empty cell. In that case the swap is logged and
            // abandoned without invoking SwapFinished or onComplete, although SwapStarted has
            // already fired.
            if (stone1 == null || stone2 == null)
            {
                Minonix.Utils.Logger.LogService.Error(this, LogType.StoneBoard, "StoneBoardView | SwapStones(): invalid params");
                return;
            }

            var seq = DOTween.Sequence();

            // Swap animation
            if (!IgnoreAnimation)
            {
                // Both tweens start at time 0 and read each stone's current position when they are
                // built, so the two stones cross over at the same time.
                seq.Insert(0, stone1.transform.DOLocalMove(stone2.transform.localPosition, SwapTime, false));
                seq.Insert(0, stone2.transform.DOLocalMove(stone1.transform.localPosition, SwapTime, false));

                // Turn back animation
                if (!isValid)
                {
                    // Append runs after the crossing. The targets were captured before any tween
                    // ran, so each stone returns to its original spot.
                    seq.Append(stone1.transform.DOLocalMove(stone1.transform.localPosition, SwapTime, false));
                    seq.Join(stone2.transform.DOLocalMove(stone2.transform.localPosition, SwapTime, false));
                }
            }

            // Immediately swap stones without animation
            else
            {
                // An invalid swap under IgnoreAnimation moves nothing, since the stones would end
                // where they started anyway.
                if (isValid)
                {
                    var stone1Pos = stone2.transform.localPosition;
                    var stone2Pos = stone1.transform.localPosition;
                    stone1.transform.localPosition = stone1Pos;
                    stone2.transform.localPosition = stone2Pos;
                }
            }

            // On completion the selection is cleared first, then SwapFinished fires, then the
            // caller's callback runs.
            seq.OnComplete(() =>
            {
                _selectedCell = null;
                if (SwapFinished != null)
                    SwapFinished.Invoke();
                if (onComplete != null)
                    onComplete.Invoke();
            });

            // The grid array is swapped only for a valid move. It is swapped right away while the
            // tweens are still running, so lookups during the animation already see the new
            // arrangement.
            if (isValid)
            {
                var view1 = _stones[pos1.Row, pos1.Col];
                var view2 = _stones[pos2.Row, pos2.Col];
                _stones[pos1.Row, pos1.Col] = view2;
                _stones[pos2.Row, pos2.Col] = view1;
            }
        }

        public void SetSelection(GridPosition pos, bool selected)
        {
            var stoneToSelect = (MonoBehaviour)_stones[pos.Row, pos.Col];
            // Selection changes only depth, to −0.01, so the stone keeps its place but separates
            // from unselected stones at depth 0.
            stoneToSelect.transform.localPosition = new Vector3(
                stoneToSelect.transform.localPosition.x,
                stoneToSelect.transform.localPosition.y,
                selected ? -0.01f : 0);

            var scale = selected ? new Vector3(_selectionScale, _selectionScale, 1) : Vector3.one;
            // With IgnoreAnimation the scale is not touched at all, so selection shows only
            // through the depth offset.
            if (!IgnoreAnimation)
                stoneToSelect.transform.DOScale(scale, SelectionDuration).SetEase(_selectionEase);
        }

        public void BlowUpMatches(bool isCascade, List<Match> matches, System.Action onComplete)
        {
            // There is one view array per match, in match order, so index i lines up with
            // matches[i] in the demolitionist's per-match event.
            var stonesViews = new IStoneView[matches.Count][];
            for (int i = 0; i < matches.Count; i++)
            {
                var match = matches[i];
                stonesViews[i] = new IStoneView[match.Stones.Length];

                for (int j = 0; j < match.Stones.Length; j++)
                {
                    var stone = match.Stones[j];
                    var stoneView = _stones[stone.Position.Row, stone.Position.Col];
                    stonesViews[i][j] = stoneView;
                    // Cells are emptied now, before any effect plays, so FallStones treats them as
                    // holes. The views themselves are returned to the pool by the demolitionist.
                    _stones[stone.Position.Row, stone.Position.Col] = null;
                }
            }

            _stonesDemolitionist.BlowUp(isCascade, matches, stonesViews, BlowUpDelay, IgnoreAnimation, onComplete);
        }

        public void DestroyStones(GridStone[] stones, System.Action onComplete)
        {
            var stonesViews = new IStoneView[stones.Length];

            for (int j = 0; j < stones.Length; j++)
            {
                var stone = stones[j];
                // Same hand-off as BlowUpMatches, but as one flat group with no per-match event
                // and no delay.
                stonesViews[j] = _stones[stone.Position.Row, stone.Position.Col];
                _stones[stone.Position.Row, stone.Position.Col] = null;
            }

            _stonesDemolitionist.BlowUp(stonesViews, IgnoreAnimation, onComplete);
        }

        public void FallStones(int[,] shifts, IStoneModel[][] fallingStones, System.Action onComplete)
        {
            var seq = DOTween.Sequence();

            // Rows are walked bottom-up (row 0 is the top), so a stone moving down lands in a cell
            // whose own stone has already moved or was removed. shifts[i, j] is the number of rows
            // that stone (i, j) drops.
            for (int i = RowCount - 1; i >= 0; i--)
            {
                for (int j = 0; j < ColCount; j++)
                {
                    var stoneView = _stones[i, j];
                    var shift = shifts[i, j];

                    // Empty cells and stones that stay put are skipped.
                    if (stoneView == null || shift == 0)
                        continue;

                    _stones[i, j] = null;
                    _stones[i + shift, j] = stoneView;

                    var stoneGo = (stoneView as MonoBehaviour).gameObject;

                    var newPos = GetPositionFromGridPosition(i + shift, j);

                    if (IgnoreAnimation)
                        stoneGo.transform.localPosition = new Vector3(stoneGo.transform.localPosition.x, newPos.y, stoneGo.transform.localPosition.z);
                    else
                        seq.Insert(0, stoneGo.transform.DOLocalMoveY(newPos.y, FallTime).SetEase(Ease.Linear));
                }
            }

            for (int i = 0; i < ColCount; i++)
            {
                // fallingStones is indexed by column and needs ColCount entries. A null or empty
                // entry means no new stones for that column.
                var col = fallingStones[i];
                if (col == null || col.Length == 0)
                    continue;

                var length = col.Length;

                for (int j = 0; j < length; j++)
                {
                    var stoneGo = StonesPool.GetObject();
                    stoneGo.transform.parent = transform;

                    var stoneView = stoneGo.GetComponent<IStoneView>();
                    var stone = col[j];
                    stoneView.Init(stone.Color, stone.Type);

                    // New stones fill the top length rows. col[0] takes the lowest of those rows
                    // and starts one row above the board; each following stone starts one row
                    // higher. With length 2, col[0] goes from row −1 to row 1 and col[1] from row
                    // −2 to row 0, so each drops exactly length rows and the column keeps its
                    // spacing.
                    var fillStoneRow = length - j - 1;
                    _stones[fillStoneRow, i] = stoneView;

                    var startRow = -1 - j;
                    stoneGo.transform.localPosition = GetPositionFromGridPosition(startRow, i);

                    var newY = GetPositionFromGridPosition(fillStoneRow, i).y;

                    if (IgnoreAnimation)
                        stoneGo.transform.localPosition = new Vector3(stoneGo.transform.localPosition.x, newY, stoneGo.transform.localPosition.z);
                    else 
                        seq.Insert(0, stoneGo.transform.DOLocalMoveY(newY, FallTime).SetEase(Ease.Linear));
                }
            }

            // A single callback covers both the shifted stones and the new ones.
            seq.OnComplete(() =>
            {
                if (onComplete != null)
                    onComplete.Invoke();
            });
        }

        public void CompleteTurn()
        {
            // Reopens input, which also makes IsAnimating false, before announcing the end of the
            // turn.
            Controller.InputAllowed = true;
            if (TurnCompleted != null)
                TurnCompleted.Invoke();
        }

        public IStoneView GetStone(GridPosition position)
        {
            return GetStone(position.Row, position.Col);
        }

        public IStoneView GetStone(int row, int col)
        {
            // Out-of-range positions return null instead of throwing.
            if (row < 0 || col < 0 || _stones.GetLength(0) <= row || _stones.GetLength(1) <= col)
                return null;

            return _stones[row, col];
        }

        private void OnDestroy()
        {
            if (_stonesDemolitionist != null)
                _stonesDemolitionist.MatchBlowingUp -= MatchBlowingUpHandler;
        }

        private void ClearStonesText()
        {
            for (int i = 0; i < _stones.GetLength(0); i++)
            {
                for (int j = 0; j < _stones.GetLength(1); j++)
                    _stones[i, j].SetDebugText(string.Empty);
            }
        }

        #region Editor debug

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.gray;
            var trsMat = Gizmos.matrix;
            // The gizmo matrix follows the board's transform, so the wire cells line up with local
            // stone positions.
            trsMat.SetTRS(transform.position, transform.rotation, transform.lossyScale);
            Gizmos.matrix = trsMat;

            for (int i = 0; i < _rowCount; i++)
            {
                for (int j = 0; j < _colCount; j++)
                    Gizmos.DrawWireCube(GetPositionFromGridPosition(i, j), new Vector3(_cellSize.x, _cellSize.y, 0));
            }
        }

        #endregion

        #region Geometry calc

        public Vector3 GetPositionFromGridPosition(int row, int col)
        {
            const float zCoordinate = 0;
            // Cells are centred on the board origin with row 0 at the top. With 8 columns, 5 rows
            // and unit cells, (0, 0) maps to (−3.5, 2) and (4, 7) maps to (3.5, −2).
            return new Vector3(
                _cellSize.x * (-(_colCount / 2f) + col + 0.5f),
                _cellSize.y * ((_rowCount / 2f) - row - 0.5f),
                zCoordinate);
        }

        public Vector3 GetPositionFromGridPosition(GridPosition gridPosition)
        {
            return GetPositionFromGridPosition(gridPosition.Row, gridPosition.Col);
        }

        public GridPosition GetGridPositionFromScreenPoint(Vector2 screenPoint)
        {
            var worldPoint = Camera.main.ScreenToWorldPoint(screenPoint);
            // Only the board's world position is subtracted; the offset is then compared against
            // the board's half extents in cell units.
            var deltaMousePos = worldPoint - transform.position;

            var colHalfWidth = _colCount * _cellSize.x / 2;
            var rowHalfHeight = _rowCount * _cellSize.y / 2;

            // check if point out of field bounds
            if (deltaMousePos.x < -colHalfWidth || deltaMousePos.x > colHalfWidth ||
                deltaMousePos.y < -rowHalfHeight || deltaMousePos.y > rowHalfHeight)
                return null;

            // The offset is scaled to 0..1 across the board and then to an index. Rows run
            // reversed because row 0 is at the top. With 5 unit-high rows, an offset y of 1.2
            // gives t = 3.7 / 5 = 0.74, and the row is (int)(5 − 3.7) = 1.
            var col = (int)Mathf.Lerp(0, _colCount, (deltaMousePos.x + colHalfWidth) / (colHalfWidth * 2));
            var row = (int)Mathf.Lerp(_rowCount, 0, (deltaMousePos.y + rowHalfHeight) / (rowHalfHeight * 2));

            return new GridPosition(row, col);
        }

        #endregion
    }
}
