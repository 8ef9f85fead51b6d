/*
 * Holds integer cell coordinates on a rectangular grid. Static helpers turn a cell into a
 * row-major array index, measure the Manhattan distance between cells and step to any of the eight
 * neighbouring cells. The neighbour helpers do no bounds checks, so their results can fall outside
 * the grid.
 */
using UnityEngine;

namespace Minonix.Client.Battle.SphereField.Models
{
	public struct GridPosition
	{
		public int X;
		public int Y;

		public GridPosition(int x, int y)
		{
			X = x;
			Y = y;
		}

		/// <summary>
		/// Casting truncates toward zero rather than flooring, so (2.9, -0.5) becomes (2, 0).
		/// </summary>
		public GridPosition(Vector2 pos)
		{
			X = (int)pos.x;
			Y = (int)pos.y;
		}

		public override string ToString()
		{
			return string.Format("(x: {0}; y: {1})", X, Y);
		}

		/// <summary>
		/// Row-major layout: with width 5, cell (3, 2) gives 2*5+3 = 13.
		/// </summary>
		public static int GetIndex(GridPosition position, int width)
		{
			return position.Y * width + position.X;
		}
		
		/// <summary>
		/// From (1,1) to (4,3) this gives 3+2 = 5, so a diagonal step counts as two.
		/// </summary>
		public static int GetDistance(GridPosition from, GridPosition to)
		{
			return Mathf.Abs(from.X - to.X) + Mathf.Abs(from.Y - to.Y);
		}

		public static GridPosition GetLeft(GridPosition gridPosition)
		{
			return new GridPosition(gridPosition.X - 1, gridPosition.Y);
		}

		public static GridPosition GetRight(GridPosition gridPosition)
		{
			return new GridPosition(gridPosition.X + 1, gridPosition.Y);
		}

		/// <summary>
		/// Upper subtracts one from Y and lower adds one, so smaller Y values are higher rows.
		/// </summary>
		public static GridPosition GetUpper(GridPosition gridPosition)
		{
			return new GridPosition(gridPosition.X, gridPosition.Y - 1);
		}

		public static GridPosition GetLower(GridPosition gridPosition)
		{
			return new GridPosition(gridPosition.X, gridPosition.Y + 1);
		}

		public static GridPosition GetDiagonalLeftTop(GridPosition gridPosition)
		{
			return new GridPosition(gridPosition.X - 1, gridPosition.Y - 1);
		}

		public static GridPosition GetDiagonalRightTop(GridPosition gridPosition)
		{
			return new GridPosition(gridPosition.X + 1, gridPosition.Y - 1);
		}

		public static GridPosition GetDiagonalLeftBottom(GridPosition gridPosition)
		{
			return new GridPosition(gridPosition.X - 1, gridPosition.Y + 1);
		}

		public static GridPosition GetDiagonalRightBottom(GridPosition gridPosition)
		{
			return new GridPosition(gridPosition.X + 1, gridPosition.Y + 1);
		}
	}
}
