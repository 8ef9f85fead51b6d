/*
 * Maintains a match-three stone grid: it builds boards, checks and applies player swaps, finds
 * line matches, collapses columns and refills them until the board settles. Fill builds a board,
 * optionally seeded from a predefined set read column by column through cursors that later refills
 * keep drawing from, limits runs while placing colors, and regenerates until MovesFinder reports a
 * move. SwapStones is the turn entry point: a valid swap runs FindMatches, then ProcessMatch into
 * ProcessStonesDestroy, then ProcessCascades repeats until no match remains. A turn ends with
 * TurnCompleted, or with a full regeneration through Fill when no move is left. Each stage raises
 * its event synchronously, in call order, so listeners see every step in sequence.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common;
using UnityEngine;
using System.Linq;
using strange.framework.api;
using strange.extensions.injector.api;
using Minonix.Client.Battle.AI;
using Minonix.Client.Core;
using Minonix.Client.Gui;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Battle.StoneBoard
{
    public class StoneBoardModel : IStoneBoardModel
    {
        public StoneBoardModel()
        {
            // The injection binder taken here is what Fill and GenerateStone use to create every
            // new IStoneModel instance.
            var context = GuiBootstrap.Instance.GuiContext;
            _binder = context.injectionBinder;

            // MinChainLen still returns 3 at this point, because the field initializer runs before
            // the constructor body; the setter keeps the finder's count in sync later.
            _movesFinder = new MovesFinder(MinChainLen);
        }

        public int RowCount { get; set; }
        public int ColCount { get; set; }

        private int _minChainLen = 3;

        public int MinChainLen
        {
            get { return _minChainLen; }
            set
            {
                _minChainLen = value;
                _movesFinder.CounToMatch = _minChainLen;
            }
        }

        public IStoneModel[,] Stones { get; set; }

        public Dictionary<StoneColor, int> Probabilities { get; set; }

        public event FilledEventHandler Filled;
        public event SwappedEventHandler Swapped;
        public event MatchedEventHandler Matched;

        public event FellEventHandler Fell;

        public event Action TurnCompleted;

        public event StoneChangedHandler StoneChanged;

        public event StonesDestroyedEventHandler StonesDestroyed;

        private IStoneModel[,] _predefinedSet;
        /// <summary>
        /// One cursor per column, holding the next predefined-set row to take; it counts down, and
        /// -1 means the column's set is used up.
        /// </summary>
        private int[] _predefinedSetCursor;

        /// <summary>
        /// _probs and _probsColors are parallel arrays in the dictionary's enumeration order, so a
        /// die index picks the matching color in _probsColors.
        /// </summary>
        private int[] _probs;
        private StoneColor[] _probsColors;
        private LoadedDie _loadedDie;

        private readonly ICrossContextInjectionBinder _binder;

        public void Init(Dictionary<StoneColor, int> probabilities)
        {
            Probabilities = probabilities;

            // With null probabilities, colors are drawn uniformly; arrays from an earlier Init
            // stay in place but are not read, since GenerateStone checks Probabilities first.
            if (Probabilities == null)
                return;

            int count = Probabilities.Count;
            _probs = new int[count];
            _probsColors = new StoneColor[count];

            int j = 0;
            foreach (var pair in Probabilities)
            {
                _probs[j] = pair.Value;
                _probsColors[j] = pair.Key;

                j++;
            }

            // Dictionary.Values enumerates in the same order as the pairs above, which keeps the
            // die's result a valid index into _probsColors.
            _loadedDie = new LoadedDie(probabilities.Values, max => BattleRandom.Instance.Next(0, max));
        }

        public void Fill(IStoneModel[,] predefinedSet)
        {
            // The array is reused when its size matches; every cell is overwritten below either
            // way.
            if (Stones == null || Stones.GetLength(0) != RowCount || Stones.GetLength(1) != ColCount)
            {
                Stones = new IStoneModel[RowCount, ColCount];
            }

            _predefinedSet = predefinedSet;

            if (_predefinedSet != null)
            {
                var predefinedRows = predefinedSet.GetLength(0);
                var predefinedCols = predefinedSet.GetLength(1);

                if (predefinedCols != ColCount)
                {
                    LogService.Warning(this, LogType.StoneBoard, "Field width = {0}, set width = {1}.", ColCount, predefinedCols);
                }

                // Only the narrower width gets cursors, e.g. ColCount 6 with a set 8 wide gives 6
                // cursors; extra set columns are ignored and board columns past the set get random
                // stones.
                _predefinedSetCursor = new int[predefinedCols > ColCount ? ColCount : predefinedCols];

                for (var i = 0; i < _predefinedSetCursor.Length; i++)
                {
                    // The set's last row goes to board row RowCount-1, the first row filled, and
                    // continues toward row 0; e.g. a 2-row set on a 5-row board fills rows 4 and
                    // 3, then rows 2 to 0 are random.
                    _predefinedSetCursor[i] = predefinedRows - 1;
                }
            }

            // Dice are cached per Fill call, keyed by the set of colors still allowed, so each
            // distinct restriction builds its die once.
            var dieCache = default(Dictionary<string, LoadedDie>);

            if (Probabilities != null)
            {
                dieCache = new Dictionary<string, LoadedDie>();
            }

            var allColors = Enum.GetValues(typeof(StoneColor)).Cast<int>().ToArray();
            // Holds generated stones that already form a same-color pair with their left or lower
            // neighbour, so a third stone of that color can be refused.
            var checkChain = new HashSet<GridPosition>();
            var checkColors = new int[3];

            for (int row = RowCount - 1; row >= 0; --row)
            {
                for (int col = 0; col < ColCount; ++col)
                {
                    // A predefined stone is placed as is, without color checks, and is never added
                    // to checkChain; a null entry in the set falls through to random generation.
                    IStoneModel stone = GetNextItemInSet(col);

                    if (stone != null)
                    {
                        Stones[row, col] = stone;
                        continue;
                    }

                    GridPosition cur = new GridPosition(row, col);
                    GridPosition left = GridPosition.GetLeft(cur),
                                 bottom = GridPosition.GetLower(cur);

                    IStoneModel ls = GetStone(left),
                                bs = GetStone(bottom);

                    // A neighbour already in a pair has its color excluded, since this stone would
                    // make it three; -1 marks "nothing to exclude".
                    checkColors[0] = ls != null && checkChain.Contains(left) ? (int) ls.Color : -1;
                    checkColors[1] = bs != null && checkChain.Contains(bottom) ? (int) bs.Color : -1;
                    // A color shared by both the left and the lower neighbour is excluded as well.
                    checkColors[2] = ls != null && bs != null && ls.Color == bs.Color ? (int) ls.Color : -1;

                    // Except drops duplicates and the -1 placeholders, and sorting makes the cache
                    // key canonical; e.g. with color values 0 to 4 and checkColors {2,-1,2}, the
                    // available colors are 0,1,3,4 and the key is "0,1,3,4".
                    int[] availableColors = allColors.Except(checkColors).OrderBy(e => e).ToArray();

                    StoneColor stoneColor;

                    if (Probabilities != null)
                    {
                        string key = string.Join(",", availableColors.Select(e => e.ToString()).ToArray());

                        LoadedDie die;

                        if (!dieCache.TryGetValue(key, out die))
                        {
                            var p = new int[availableColors.Length];

                            for (int i = 0; i < availableColors.Length; i++)
                            {
                                StoneColor entry = (StoneColor) availableColors[i];
                                // Probabilities must contain every color that can be available
                                // here, or the indexer throws KeyNotFoundException.
                                p[i] = Probabilities[entry];
                            }

                            die = new LoadedDie(p, max => BattleRandom.Instance.Next(0, max));
                           
                            dieCache.Add(key, die);
                        }

                        // The die returns an index into p, which lines up with availableColors.
                        int random = die.NextValue();

                        stoneColor = (StoneColor) availableColors[random];
                    }
                    else
                    {
                        int index = BattleRandom.Instance.Next(0, availableColors.Length);
                        stoneColor = (StoneColor)availableColors[index];
                    }

                    var newStone = _binder.GetInstance<IStoneModel>();
                    newStone.Color = stoneColor;

                    Stones[row, col] = newStone;

                    // Only one pair is recorded per stone, with the left neighbour taking
                    // precedence over the lower one.
                    if (ls != null && stoneColor == ls.Color)
                    {
                        checkChain.Add(cur);
                        checkChain.Add(left);
                    }
                    else if( bs != null && stoneColor == bs.Color)
                    {
                        checkChain.Add(cur);
                        checkChain.Add(bottom);
                    }
                }
            }

            // If no move exists, the whole board is rebuilt with no predefined set, repeating
            // until one does; Filled is raised only for the accepted board.
            var matches = _movesFinder.Find(Stones);

            if (matches.Count > 0)
            {
                MarkVisibleStones();

                if (Filled != null)
                {
                    Filled(this, Stones);
                }
            }
            else
            {
                // Passing null clears _predefinedSet, so the retry and any later refills use only
                // random stones.
                Fill(null);
            }
        }

        /// <summary>
        /// Post-decrements the column cursor, so consecutive calls walk up the set; this cursor is
        /// shared by Fill and ProcessStonesDestroy, letting refills keep taking predefined stones.
        /// </summary>
        protected IStoneModel GetNextItemInSet(int col)
        {
            if (_predefinedSet == null || _predefinedSetCursor == null || col >= _predefinedSetCursor.Length || _predefinedSetCursor[col] == -1)
                return null;

            var stone = _predefinedSet[_predefinedSetCursor[col]--, col];

            return stone;
        }

        public IStoneModel GetStone(GridPosition position)
        {
            return position == null ? null : GetStone(position.Row, position.Col);
        }

        /// <summary>
        /// Out-of-range coordinates return null, which lets neighbour lookups at the edges treat
        /// off-board as "no stone".
        /// </summary>
        public IStoneModel GetStone(int row, int col)
        {
            if (row < 0 || row >= Stones.GetLength(0) || col < 0 || col >= Stones.GetLength(1))
                return null;

            return Stones[row, col];
        }

        /// <summary>
        /// Needs both stones present and orthogonally adjacent, e.g. (2,3)-(2,4) passes but
        /// diagonal (2,3)-(3,4) does not; an active restriction narrows this to its one pair, in
        /// either order.
        /// </summary>
        public bool IsAllowedSwap(GridPosition pos1, GridPosition pos2)
        {
            if (GetStone(pos1) == null || GetStone(pos2) == null)
                return false;

            if (pos1.Row == pos2.Row && Mathf.Abs(pos1.Col - pos2.Col) == 1 ||
                pos1.Col == pos2.Col && Mathf.Abs(pos1.Row - pos2.Row) == 1)
            {
                if (_swapRestriction != null)
                {
                    return _swapRestriction.CheckSwap(pos1, pos2);
                }

                return true;
            }
           
            return false;
        }

        public void SwapStones(GridPosition pos1, GridPosition pos2)
        {
            // A forbidden swap changes nothing: the board and any restriction stay as they were.
            if (!IsAllowedSwap(pos1, pos2))
            {
                if (Swapped != null)
                {
                    Swapped(pos1, pos2, SwapResult.Forbidden);
                }

                return;
            }

            // The restriction is used up by any swap that passes the check, even one that then
            // proves Invalid.
            _swapRestriction = null;

            SwapStonesInArray(pos1, pos2);

            // Numbering restarts each turn but is not reset by cascades, so Match.Index keeps
            // increasing across all matches of one turn.
            _matchIndex = 0;

            List<Match> matches = FindMatches();

            if (matches.Count > 0)
            {
                if (Swapped != null)
                {
                    Swapped(pos1, pos2, SwapResult.Valid);
                }

                if (Matched != null)
                {
                    Matched(false, matches);
                }

                // Destruction and refill must finish before ProcessCascades searches for the
                // matches the falling stones created.
                ProcessMatch(matches);
                ProcessCascades();
            }
            else
            {
                // Swapping again restores the original board before Invalid is reported.
                SwapStonesInArray(pos1, pos2);

                if (Swapped != null)
                {
                    Swapped(pos1, pos2, SwapResult.Invalid);
                }
            }
        }

        public void SetStone(int row, int col, StoneColor color)
        {
            // Changes the color of the existing instance in place and runs no match search.
            Stones[row, col].Color = color;

            if (StoneChanged != null)
            {
                StoneChanged(row, col, Stones[row, col]);
            }
        }

        public void DestroyStones(Predicate<GridStone> match, int amount, bool blowMatches)
        {
            var gridStones = GetGridStones();

            // A null predicate accepts every stone; random sort keys shuffle the candidates and
            // Take returns fewer when not enough match. With amount 0 or less, every cell is
            // destroyed and the predicate is ignored.
            if (amount > 0)
            {
                gridStones = gridStones.Where(e => match == null || match(e))
                    .OrderBy(s => BattleRandom.Instance.Next(int.MaxValue))
                    .Take(amount)
                    .ToList();
            }

            if (StonesDestroyed != null)
            {
                StonesDestroyed(gridStones.ToArray());
            }

            // Passing false keeps refilled stones visible at once; no cascade search follows here.
            ProcessStonesDestroy(gridStones, false);
        }

        public void SetSwapRestriction(GridPosition position1, GridPosition position2)
        {
            _swapRestriction = new SwapRestriction(position1, position2);
        }

        class SwapRestriction
        {
            public SwapRestriction(GridPosition position1, GridPosition position2)
            {
                Position1 = position1;
                Position2 = position2;
            }

            public GridPosition Position1 { get; private set; }

            public GridPosition Position2 { get; private set; }

            /// <summary>
            /// Order-independent pair comparison, relying on GridPosition's Equals.
            /// </summary>
            public bool CheckSwap(GridPosition position1, GridPosition position2)
            {
                return Equals(Position1, position1) && Equals(Position2, position2) || Equals(Position1, position2) && Equals(Position2, position1);
            }
        }

        SwapRestriction _swapRestriction = null;

        List<GridStone> GetGridStones()
        {
            // Row-major list of every cell, including any null ones.
            var stones = new List<GridStone>();

            for (int i = 0; i < Stones.GetLength(0); i++)
            {
                for (int j = 0; j < Stones.GetLength(1); j++)
                {
                    stones.Add(new GridStone(Stones[i, j], new GridPosition(i, j)));
                }
            }

            return stones;
        }

        private readonly MovesFinder _movesFinder;

        private void ProcessMatch(List<Match> matches)
        {
            // FindMatches merges overlapping matches, so each position reaches the destroy step
            // once.
            var stones = matches.SelectMany(match => match.Stones);

            ProcessStonesDestroy(stones, true);
        }

        private void ProcessStonesDestroy(IEnumerable<GridStone> stones, bool isMatching)
        {
            // FallCalc supplies each column's gap count and each cell's downward shift.
            var fallCalc = new FallCalc(RowCount, ColCount, stones);

            var stonesGenerated = new IStoneModel[ColCount][];
            for (int col = 0; col < ColCount; col++)
            {
                int gapCount = fallCalc.GetGapCount(col);

                if (gapCount <= 0)
                {
                    continue;
                }

                // Working from the highest row index down means each destination has already moved
                // on; a swap carries the destroyed stone upward, where the refill overwrites it.
                // E.g. shift 1 at row 2 swaps rows 2 and 3.
                for (int row = RowCount - 1; row >= 0; --row)
                {
                    int shift = fallCalc.Shifts[row, col];

                    if (shift > 0)
                    {
                        SwapStonesInArray(row, col, row + shift, col);
                    }
                }

                // Entry 0 is the stone placed at row gapCount-1, the lowest new one; columns
                // without gaps leave their entry null.
                stonesGenerated[col] = new IStoneModel[gapCount];

                int generated = 0;
                for (int row = gapCount - 1; row >= 0; --row)
                {
                    var newStone = GetNextItemInSet(col) ?? GenerateStone();
                    // Stones added during matching stay hidden until CompleteTurn calls
                    // MarkVisibleStones.
                    newStone.IsVisible = !isMatching;

                    Stones[row, col] = newStone;
                    stonesGenerated[col][generated] = newStone;

                    generated++;
                }
            }

            if (Fell != null)
            {
                Fell(fallCalc.Shifts, stonesGenerated);
            }
        }

        private void ProcessCascades()
        {
            // Each recursion handles one cascade wave; it ends once a pass finds no match.
            var matches = FindMatches();

            if (matches.Count > 0)
            {
                if (Matched != null)
                {
                    Matched(true, matches);
                }

                ProcessMatch(matches);
                ProcessCascades();
            }
            else
            {
                // The board has settled, so the turn ends only if a move is still possible.
                var turnMatches = _movesFinder.Find(Stones);

                if (turnMatches.Count > 0)
                {
                    CompleteTurn();
                    return;
                }

                // With no move left, the whole board is reported destroyed before it is
                // regenerated.
                if (StonesDestroyed != null)
                {
                    StonesDestroyed(GetGridStones().ToArray());
                }

                // One-shot handler, subscribed before Fill because Fill raises Filled
                // synchronously; it unsubscribes itself so a later Fill does not complete a turn
                // again.
                FilledEventHandler filledHandler = null;
                filledHandler = (model, field) =>
                {
                    Filled -= filledHandler;
                    CompleteTurn();
                };

                Filled += filledHandler;

                Fill(null);
            }
        }

        private void CompleteTurn()
        {
            // Reveals stones hidden during matching before listeners learn the turn ended.
            MarkVisibleStones();

            if (TurnCompleted != null)
            {
                TurnCompleted();
            }
        }

        private void MarkVisibleStones()
        {
            // Every cell must hold a stone, or setting IsVisible throws.
            for (int i = 0; i < Stones.GetLength(0); i++)
            {
                for (int j = 0; j < Stones.GetLength(1); j++)
                {
                    Stones[i, j].IsVisible = true;
                }
            }
        }

        private void SwapStonesInArray(GridPosition pos1, GridPosition pos2)
        {
            SwapStonesInArray(pos1.Row, pos1.Col, pos2.Row, pos2.Col);
        }

        private void SwapStonesInArray(int stone1Row, int stone1Col, int stone2Row, int stone2Col)
        {
            var temp = Stones[stone1Row, stone1Col];
            Stones[stone1Row, stone1Col] = Stones[stone2Row, stone2Col];
            Stones[stone2Row, stone2Col] = temp;
        }

        /// <summary>
        /// Next Match.Index to hand out; set to 0 by SwapStones and advanced by FindMatches.
        /// </summary>
        private int _matchIndex;

        private List<Match> FindMatches()
        {
            var matches = new List<Match>();
            var matchMinePositions = new List<GridPosition>(2);
            var matchBottomPositions = new List<GridPosition>(2);

            // Every cell must hold a stone, since currentStone.Color is read without a null check.
            for (int i = 0; i < RowCount; ++i)
            {
                for (int j = 0; j < ColCount; ++j)
                {
                    matchMinePositions.Clear();
                    matchBottomPositions.Clear();

                    var cur = new GridPosition(i, j);
                    var currentStone = GetStone(i, j);

                    IStoneModel leftStone = GetStone(i, j - 1);

                    // A run is gathered only from the cell whose left neighbour differs, so each
                    // horizontal run is found once, from its start; the vertical test does the
                    // same with row i-1, and FindDown extends toward higher rows.
                    if (leftStone == null || currentStone.Color != leftStone.Color)
                    {
                        matchMinePositions.Add(cur);
                        FindRight(matchMinePositions);

                        if (matchMinePositions.Count < MinChainLen)
                        {
                            matchMinePositions.Clear();
                        }
                    }

                    IStoneModel bottomStone = GetStone(i - 1, j);

                    if (bottomStone == null || currentStone.Color != bottomStone.Color)
                    {
                        matchBottomPositions.Add(cur);
                        FindDown(matchBottomPositions);

                        if (matchBottomPositions.Count < MinChainLen)
                        {
                            matchBottomPositions.Clear();
                        }
                    }

                    if (matchMinePositions.Count == 0 && matchBottomPositions.Count == 0)
                        continue;

                    GridPosition[] matchPositions;

                    // Both runs start at this cell, as at an L-shaped corner, so their positions
                    // are united into one match.
                    if (matchMinePositions.Count > 0 && matchBottomPositions.Count > 0)
                    {
                        matchPositions = matchMinePositions.Union(matchBottomPositions).ToArray();
                    }
                    else
                    {
                        matchPositions = (matchBottomPositions.Count > 0 ? matchBottomPositions : matchMinePositions).ToArray();
                    }

                    // Overlapping earlier matches are merged into one that keeps the smallest
                    // index. E.g. a vertical run (0,2),(1,2),(2,2) recorded as index 0, then a
                    // horizontal run from (2,0) reaching (2,2), become one 5-position match with
                    // index 0.
                    var alreadyMatched = matches.FindAll(m => m.Stones.Any(gs => matchPositions.Contains(gs.Position)));

                    if (alreadyMatched.Count == 0)
                    {
                        var stones = matchPositions.Select(p => new GridStone(Stones[p.Row, p.Col], p));
                        var match = new Match(stones, _matchIndex++);
                        matches.Add(match);
                    }
                    else
                    {
                        var positions = new List<GridPosition>(matchPositions);

                        int minIndex = int.MaxValue;

                        foreach (var alreadyMatchedMatch in alreadyMatched)
                        {
                            var alreadyPositions = alreadyMatchedMatch.Stones.Select(gridStone => gridStone.Position);

                            positions.AddRange(alreadyPositions);
                            matches.Remove(alreadyMatchedMatch);
                            minIndex = Mathf.Min(minIndex, alreadyMatchedMatch.Index);
                        }

                        var stones = positions.Distinct().Select(p => new GridStone(Stones[p.Row, p.Col], p));

                        var match = new Match(stones, minIndex);
                        matches.Add(match);

                        // Resets the counter just above the highest remaining index, since merging
                        // removed matches.
                        _matchIndex = matches.Max(match1 => match1.Index) + 1;
                    }
                }
            }

            // Ascending index order means matches are reported in the order their runs were found.
            matches.Sort((match1, match2) => match1.Index - match2.Index);

            return matches;
        }

        /// <summary>
        /// Recursively appends the next cell at Col+1 while it has the same color; GetStone's
        /// bounds check stops it at the edge.
        /// </summary>
        private void FindRight(List<GridPosition> matchPositions)
        {
            var lastPos = matchPositions[matchPositions.Count - 1];
            var stone = GetStone(lastPos);

            var rightStone = GetStone(lastPos.Row, lastPos.Col + 1);

            if (rightStone == null || rightStone.Color != stone.Color)
                return;

            var rightPos = new GridPosition(lastPos.Row, lastPos.Col + 1);

            matchPositions.Add(rightPos);

            FindRight(matchPositions);
        }

        private void FindDown(List<GridPosition> matchPositions)
        {
            var lastPos = matchPositions[matchPositions.Count - 1];
            var stone = GetStone(lastPos);

            var downStone = GetStone(lastPos.Row + 1, lastPos.Col);

            if (downStone == null || downStone.Color != stone.Color)
                return;

            var bottomPos = new GridPosition(lastPos.Row + 1, lastPos.Col);

            matchPositions.Add(bottomPos);

            FindDown(matchPositions);
        }

        private IStoneModel GenerateStone()
        {
            StoneColor color;

            if (Probabilities != null)
            {
                // Depends on Init having built _loadedDie and _probsColors from the same
                // dictionary.
                int index = _loadedDie.NextValue();
                color = _probsColors[index];
            }
            else
            {
                // Without weights, every StoneColor value is equally likely.
                var colors = Enum.GetValues(typeof(StoneColor)).Cast<int>().ToArray();
                int i = BattleRandom.Instance.Next(0, colors.Length);

                color = (StoneColor)colors[i];
            }

            var stone = _binder.GetInstance<IStoneModel>();
            stone.Color = color;

            stone.Type = StoneType.Simple;

            return stone;
        }
    }
}
