using System.Collections.Generic;
using Minonix.Client.Battle.StoneBoard;

namespace Minonix.Client.Battle.AI
{
    /// <summary>
    /// Finds every swap of two neighbouring stones that makes a line of at least CounToMatch stones
    /// of one colour. Each move lists, per colour (the stone colour as int), how many stones its
    /// lines clear; the colour of the first swapped stone comes first.
    /// </summary>
    public class MovesFinder
    {
        private const int NoColor = -1;

        public MovesFinder(int countToMatch)
        {
            CounToMatch = countToMatch;
        }

        public int CounToMatch { get; set; }

        public List<MoveResult> Find(IStoneModel[,] stones)
        {
            var colors = new int[stones.GetLength(0), stones.GetLength(1)];
            for (int row = 0; row < colors.GetLength(0); row++)
            {
                for (int col = 0; col < colors.GetLength(1); col++)
                {
                    colors[row, col] = stones[row, col] == null ? NoColor : (int)stones[row, col].Color;
                }
            }

            return Find(colors);
        }

        private List<MoveResult> Find(int[,] colors)
        {
            var moves = new List<MoveResult>();
            int rows = colors.GetLength(0);
            int cols = colors.GetLength(1);

            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    if (col + 1 < cols)
                    {
                        TryMove(colors, new GridPosition(row, col), new GridPosition(row, col + 1), moves);
                    }

                    if (row + 1 < rows)
                    {
                        TryMove(colors, new GridPosition(row, col), new GridPosition(row + 1, col), moves);
                    }
                }
            }

            return moves;
        }

        private void TryMove(int[,] colors, GridPosition pos1, GridPosition pos2, List<MoveResult> moves)
        {
            int color1 = colors[pos1.Row, pos1.Col];
            int color2 = colors[pos2.Row, pos2.Col];
            if (color1 == NoColor || color2 == NoColor || color1 == color2)
            {
                return;
            }

            Swap(colors, pos1, pos2);

            var matches = new Dictionary<int, int>();
            // After the swap, pos1 holds color2 and pos2 holds color1.
            AddLines(colors, pos2, matches);
            AddLines(colors, pos1, matches);

            Swap(colors, pos1, pos2);

            if (matches.Count > 0)
            {
                moves.Add(new MoveResult { position1 = pos1, position2 = pos2, matches = matches });
            }
        }

        /// <summary>
        /// Adds the stones of the horizontal and vertical lines through the position that are long
        /// enough; the stone itself counts once.
        /// </summary>
        private void AddLines(int[,] colors, GridPosition pos, Dictionary<int, int> matches)
        {
            int color = colors[pos.Row, pos.Col];
            int horizontal = CountSame(colors, pos, 0, -1, color) + CountSame(colors, pos, 0, 1, color);
            int vertical = CountSame(colors, pos, -1, 0, color) + CountSame(colors, pos, 1, 0, color);

            int count = 0;
            if (horizontal + 1 >= CounToMatch)
            {
                count += horizontal;
            }

            if (vertical + 1 >= CounToMatch)
            {
                count += vertical;
            }

            if (count == 0)
            {
                return;
            }

            int existing;
            matches.TryGetValue(color, out existing);
            matches[color] = existing + count + 1;
        }

        private static int CountSame(int[,] colors, GridPosition pos, int rowStep, int colStep, int color)
        {
            int count = 0;
            int row = pos.Row + rowStep;
            int col = pos.Col + colStep;
            while (row >= 0 && row < colors.GetLength(0) && col >= 0 && col < colors.GetLength(1) && colors[row, col] == color)
            {
                count++;
                row += rowStep;
                col += colStep;
            }

            return count;
        }

        private static void Swap(int[,] colors, GridPosition pos1, GridPosition pos2)
        {
            int temp = colors[pos1.Row, pos1.Col];
            colors[pos1.Row, pos1.Col] = colors[pos2.Row, pos2.Col];
            colors[pos2.Row, pos2.Col] = temp;
        }
    }
}
