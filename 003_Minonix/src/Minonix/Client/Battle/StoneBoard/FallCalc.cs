/*
 * Marks the cells cleared by a list of matches, or by any set of stones, on a row-by-column grid.
 * For every unmarked cell it works out how many marked cells lie beneath it in its column, which
 * is how far that cell shifts down. Both constructors build the same map and shift table, and the
 * queries read the map.
 */
using System;
using System.Collections.Generic;

namespace Minonix.Client.Battle.StoneBoard
{
    public class FallCalc
    {
        /// <summary>
        /// Holds 1 for a marked cell and 0 otherwise; a cell marked twice, as when matches share a
        /// stone, counts once.
        /// </summary>
        readonly byte[,] _matchesMap;
        readonly int[,] _shifts;
        readonly int _rowCount;
        readonly int _colCount;

        public FallCalc(int rowCount, int colCount, List<Match> matches)
        {
            if (rowCount <= 0)
                throw new ArgumentOutOfRangeException("rowCount", "rowCount <= 0");

            if (colCount <= 0)
                throw new ArgumentOutOfRangeException("colCount", "colCount <= 0");

            if (matches == null)
                throw new ArgumentNullException("matches");

            _rowCount = rowCount;
            _colCount = colCount;

            // Stone positions must lie inside the grid, or the array write throws.
            _matchesMap = new byte[rowCount, colCount];
            for (int i = 0; i < matches.Count; i++)
                foreach (GridStone stone in matches[i].Stones)
                    _matchesMap[stone.Position.Row, stone.Position.Col] = 1;

            _shifts = new int[rowCount, colCount];
            for (int col = 0; col < _colCount; col++)
            {
                // Walks each column from the last row upward, since higher rows are lower on the
                // board as GridPosition.GetLower shows. Marked cells get 0 and add to the gap.
                // Example with four rows and rows 2 and 3 marked: rows 3 and 2 get 0, and rows 1
                // and 0 get 2.
                int gap = 0;
                for (int row = _rowCount - 1; row >= 0; row--)
                {
                    bool isMatch = _matchesMap[row, col] > 0;
                    if (isMatch)
                    {
                        _shifts[row, col] = 0;
                        gap++;
                    }
                    else
                        _shifts[row, col] = gap;
                }
            }
        }

        public FallCalc(int rowCount, int colCount, IEnumerable<GridStone> stones)
        {
            if (rowCount <= 0)
                throw new ArgumentOutOfRangeException("rowCount", "rowCount <= 0");

            if (colCount <= 0)
                throw new ArgumentOutOfRangeException("colCount", "colCount <= 0");

            if (stones == null)
                throw new ArgumentNullException("stones");

            _rowCount = rowCount;
            _colCount = colCount;

            _matchesMap = new byte[rowCount, colCount];
            foreach (GridStone stone in stones)
                _matchesMap[stone.Position.Row, stone.Position.Col] = 1;

            _shifts = new int[rowCount, colCount];
            for (int col = 0; col < _colCount; col++)
            {
                int gap = 0;
                for (int row = _rowCount - 1; row >= 0; row--)
                {
                    bool isMatch = _matchesMap[row, col] > 0;
                    if (isMatch)
                    {
                        _shifts[row, col] = 0;
                        gap++;
                    }
                    else
                        _shifts[row, col] = gap;
                }
            }
        }

        public int[,] Shifts
        {
            get { return _shifts; }
        }

        public bool IsMatchedPos(int row, int col)
        {
            return _matchesMap[row, col] > 0;
        }

        /// <summary>
        /// Counts the marked cells in one column; when row 0 is unmarked this equals its shift.
        /// </summary>
        public int GetGapCount(int col)
        {
            int gap = 0;

            for (var i = 0; i < _rowCount; i++)
            {
                if (_matchesMap[i, col] > 0)
                    ++gap;
            }

            return gap;
        }


    }
}
