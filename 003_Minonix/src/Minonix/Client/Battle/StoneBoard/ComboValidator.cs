/*
 * Reports whether a set of stones has at least three in an unbroken straight row or column. For
 * each stone it counts contiguous stones outward both ways horizontally, then both ways
 * vertically. It stops at the first line of three or more.
 */
using System;
using System.Collections.Generic;

namespace Minonix.Client.Battle.StoneBoard
{
    public static class ComboValidator
    {
        public static bool IsContainsCombo(GridStone[] stones)
        {
            // A null array counts as no combo; an empty one skips the loop and also returns false.
            if (stones == null)
            {
                return false;
            }

            for (var i = 0; i < stones.Length; i++)
            {
                if (CheckLine(stones, i, false, false, true, true))
                    return true;

                if (CheckLine(stones, i, true, true, false, false))
                    return true;
            }

            return false;
        }
        /// <summary>
        /// Walks from the start stone one cell at a time in each enabled direction until a cell
        /// holds no stone. Only the count is used, so a line needs the start stone plus two
        /// contiguous neighbours. Example: stones at row 3, cols 1, 2 and 4, started at col 1, find
        /// col 2, stop at the empty col 3 and count 2, so there is no combo.
        /// </summary>
        private static bool CheckLine(GridStone[] spheres, int startSphereIndex,
            bool checkUp = false, bool checkDown = false, bool checkLeft = false, bool checkRight = false)
        {
            var firstPosition = spheres[startSphereIndex].Position;

            var additional = new List<GridPosition> { firstPosition };

            var row = firstPosition.Row;
            var col = firstPosition.Col;

            if (checkUp)
            {
                while (true)
                {
                    row++;
                    if (!Array.Exists(spheres, s => s.Position.Col == col && s.Position.Row == row))
                        break;

                    additional.Add(new GridPosition(col, row));
                }
            }

            // Each direction restarts from the start stone, so opposite runs together with it form
            // one line.
            row = firstPosition.Row;
            col = firstPosition.Col;

            if (checkDown)
            {
                while (true)
                {
                    row--;
                    if (!Array.Exists(spheres, s => s.Position.Col == col && s.Position.Row == row))
                        break;

                    additional.Add(new GridPosition(col, row));
                }
            }

            row = firstPosition.Row;
            col = firstPosition.Col;

            if (checkRight)
            {
                while (true)
                {
                    col++;
                    if (!Array.Exists(spheres, s => s.Position.Col == col && s.Position.Row == row))
                        break;

                    additional.Add(new GridPosition(col, row));
                }
            }

            row = firstPosition.Row;
            col = firstPosition.Col;

            if (checkLeft)
            {
                while (true)
                {
                    col--;
                    if (!Array.Exists(spheres, s => s.Position.Col == col && s.Position.Row == row))
                        break;

                    additional.Add(new GridPosition(col, row));
                }
            }

            return additional.Count >= 3;
        }
    }
}
