using System;
using System.Collections.Generic;

namespace Minonix.Client.Battle.StoneBoard
{
    /// <summary>
    /// Joins the board model and its view. The model works out a whole swap at once (matches,
    /// falls, cascades, end of turn); each of its events becomes a view step, and the steps play
    /// one after another, each starting when the one before has finished. Input is off from the
    /// swap until the view completes the turn, or until an invalid swap has turned back.
    /// </summary>
    public class StoneBoardController : IStoneBoardController
    {
        private readonly Queue<Action<Action>> _steps = new Queue<Action<Action>>();
        private bool _isPlaying;
        private GridPosition _selection;

        public event Action SwapStarted;

        public event SwappedEventHandler Swapped;

        public event Action SwapFinished;

        public event StoneSelectionChangedHandler StoneSelectionChanged;

        public IStoneBoardView View { get; private set; }

        public IStoneBoardModel Model { get; private set; }

        public bool InputAllowed { get; set; }

        public void Initialize(IStoneBoardView view)
        {
            View = view;
        }

        /// <summary>
        /// The model takes the board size from the view.
        /// </summary>
        public void Initialize(IStoneBoardView view, IStoneBoardModel model)
        {
            Initialize(view);
            Model = model;

            Model.RowCount = View.RowCount;
            Model.ColCount = View.ColCount;
            Model.MinChainLen = View.MinChainLen;

            Model.Filled += (stoneBoardModel, field) => AddStep(next => { View.Fill(field); next(); });
            Model.Swapped += ModelOnSwapped;
            Model.Matched += (isCascade, matches) => AddStep(next => View.BlowUpMatches(isCascade, matches, next));
            Model.Fell += (shifts, fallingStones) => AddStep(next => View.FallStones(shifts, fallingStones, next));
            Model.StonesDestroyed += stones => AddStep(next => View.DestroyStones(stones, next));
            Model.StoneChanged += (row, col, stone) => AddStep(next => { View.SetStone(row, col, stone); next(); });
            Model.TurnCompleted += () => AddStep(next => { View.CompleteTurn(); next(); });

            InputAllowed = true;
        }

        public bool IsAllowedSwap(GridPosition pos1, GridPosition pos2)
        {
            return Model.IsAllowedSwap(pos1, pos2);
        }

        public bool SwapStones(GridPosition pos1, GridPosition pos2)
        {
            if (!InputAllowed)
            {
                return false;
            }

            InputAllowed = false;
            SetSelection(null);

            if (SwapStarted != null)
            {
                SwapStarted();
            }

            Model.SwapStones(pos1, pos2);
            return true;
        }

        /// <summary>
        /// A tap on the selected stone clears the selection; a tap on a neighbour it may swap with
        /// swaps them; any other tap selects the tapped stone.
        /// </summary>
        public bool SelectStone(GridPosition pos)
        {
            if (!InputAllowed || pos == null)
            {
                return false;
            }

            if (_selection != null && _selection.Equals(pos))
            {
                SetSelection(null);
                return true;
            }

            if (_selection != null && IsAllowedSwap(_selection, pos))
            {
                return SwapStones(_selection, pos);
            }

            SetSelection(pos);
            return true;
        }

        public void ResetState()
        {
            _steps.Clear();
            _isPlaying = false;
            SetSelection(null);
            InputAllowed = true;
        }

        public void SetStone(int row, int col, StoneColor color)
        {
            Model.SetStone(row, col, color);
        }

        public void DestroyStones(Predicate<GridStone> match, int amount, bool blowMatches)
        {
            Model.DestroyStones(match, amount, blowMatches);
        }

        public void SetSwapRestriction(GridPosition position1, GridPosition position2)
        {
            Model.SetSwapRestriction(position1, position2);
        }

        private void ModelOnSwapped(GridPosition pos1, GridPosition pos2, SwapResult result)
        {
            AddStep(next =>
            {
                Action finish = () =>
                {
                    if (result != SwapResult.Valid)
                    {
                        InputAllowed = true;
                    }

                    if (Swapped != null)
                    {
                        Swapped(pos1, pos2, result);
                    }

                    if (SwapFinished != null)
                    {
                        SwapFinished();
                    }

                    next();
                };

                if (result == SwapResult.Forbidden)
                {
                    finish();
                }
                else
                {
                    View.SwapStones(pos1, pos2, result == SwapResult.Valid, finish);
                }
            });
        }

        private void SetSelection(GridPosition pos)
        {
            var old = _selection;
            if (old == null && pos == null)
            {
                return;
            }

            if (old != null && View.GetStone(old) != null)
            {
                View.SetSelection(old, false);
            }

            _selection = pos;
            if (pos != null && View.GetStone(pos) != null)
            {
                View.SetSelection(pos, true);
            }

            if (StoneSelectionChanged != null)
            {
                StoneSelectionChanged(old, pos);
            }
        }

        private void AddStep(Action<Action> step)
        {
            _steps.Enqueue(step);
            if (!_isPlaying)
            {
                PlayNext();
            }
        }

        private void PlayNext()
        {
            if (_steps.Count == 0)
            {
                _isPlaying = false;
                return;
            }

            _isPlaying = true;
            var step = _steps.Dequeue();
            bool done = false;
            step(() =>
            {
                if (done)
                {
                    return;
                }

                done = true;
                PlayNext();
            });
        }
    }
}
