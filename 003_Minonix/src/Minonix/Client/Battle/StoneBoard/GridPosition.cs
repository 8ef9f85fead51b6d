/*
 * Holds a row and column pair that cannot change after construction. It has value equality with a
 * matching hash, taxicab distance and helpers that build the four neighbouring positions.
 */
using UnityEngine;

namespace Minonix.Client.Battle.StoneBoard
{
    public class GridPosition
    {
        /// <summary>
        /// Arguments go row first, then column.
        /// </summary>
        public GridPosition(int row, int col)
        {
            Row = row;
            Col = col;
        }

        public int Row
        {
            get; private set;
        }
        public int Col
        {
            get; private set;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            GridPosition objAsPoint = obj as GridPosition;
            if (objAsPoint == null)
                return false;
            return Row == objAsPoint.Row && Col == objAsPoint.Col;
        }

        public bool Equals(GridPosition pos)
        {
            if (pos == null) return false;
            return Row == pos.Row && Col == pos.Col;
        }

        public override int GetHashCode()
        {
            // Equal positions give equal hashes; row 1, col 0 hashes to 1 and row 0, col 1 to 4.
            return Row.GetHashCode() ^ (Col.GetHashCode() << 2);
        }

        public override string ToString()
        {
            return string.Format("row: {0}, col: {1}", Row, Col);
        }

        /// <summary>
        /// Taxicab distance: row 0, col 0 to row 3, col 2 is 3 + 2 = 5.
        /// </summary>
        public static int GetDistance(GridPosition from, GridPosition to)
        {
            return Mathf.Abs(from.Col - to.Col) + Mathf.Abs(from.Row - to.Row);
        }

        public static GridPosition GetLeft(GridPosition gridPosition)
        {
            return new GridPosition(gridPosition.Row, gridPosition.Col - 1);
        }

        public static GridPosition GetRight(GridPosition gridPosition)
        {
            return new GridPosition(gridPosition.Row, gridPosition.Col + 1);
        }

        /// <summary>
        /// Up is one row lower in index and down one row higher, so row 0 is the top.
        /// </summary>
        public static GridPosition GetUpper(GridPosition gridPosition)
        {
            return new GridPosition(gridPosition.Row - 1, gridPosition.Col);
        }

        public static GridPosition GetLower(GridPosition gridPosition)
        {
            return new GridPosition(gridPosition.Row + 1, gridPosition.Col);
        }
    }
}
