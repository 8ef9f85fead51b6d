/*
 * Reports whether any sphere in an array sits in a straight horizontal or vertical run long enough
 * to count as a match. IsContainsCombo tries each sphere as a start point and asks CheckLine for
 * its horizontal run, then its vertical run, stopping at the first success. CheckLine counts a
 * cell only by whether some sphere in the array occupies it; sphere Ids are not compared, so the
 * array passed in decides what can match.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Core.App.Settings;

namespace Minonix.Client.Battle.SphereField
{
    public static class ComboValidator
    {
        public static bool IsContainsCombo(Sphere[] spheres)
        {
            // A null array reports no combo; an empty array skips the loop and also returns false.
            if (spheres == null)
            {
                return false;
            }

            for (int x = 0; x < spheres.Length; x++)
            {
                // The two trailing flags are checkLeft and checkRight, so this measures the
                // horizontal run through the sphere.
                if (CheckLine(spheres, x, false, false, true, true))
                {
                    return true;
                }

                // checkUp and checkDown here, giving the vertical run through the same sphere.
                if (CheckLine(spheres, x, true, true, false, false))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Seeds the list with the start sphere's own cell, then walks outward one cell at a time
        /// in each enabled direction until a cell holds no sphere, adding each occupied cell. Every
        /// step scans the whole array with Array.Exists. Example: spheres at (2,5), (3,5), (4,5),
        /// start (3,5), left and right enabled: the walk right adds (4,5) and the walk left adds
        /// (2,5), giving 3 positions.
        /// </summary>
        private static bool CheckLine(Sphere[] spheres, int startSphereIndex, bool checkUp = false, bool checkDown = false, bool checkLeft = false, bool checkRight = false)
        {
            var startSphere = spheres[startSphereIndex];

            var list = new List<Models.GridPosition> {startSphere.GridPosition};

            var row = startSphere.GridPosition.Y;
            var col = startSphere.GridPosition.X;

            if (checkUp)
            {
                while (true)
                {
                    // Up means increasing Y; the down walk below decreases it.
                    row++;
                    if (Array.Exists(spheres, s => s.GridPosition.X == col && s.GridPosition.Y == row))
                    {
                        list.Add(new Models.GridPosition(col, row));
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // Row and column are reset before each direction so every walk starts from the start
            // sphere.
            row = startSphere.GridPosition.Y;
            col = startSphere.GridPosition.X;

            if (checkDown)
            {
                while (true)
                {
                    row--;
                    if (Array.Exists(spheres, s => s.GridPosition.X == col && s.GridPosition.Y == row))
                    {
                        list.Add(new Models.GridPosition(col, row));
                    }
                    else
                    {
                        break;
                    }
                }
            }

            row = startSphere.GridPosition.Y;
            col = startSphere.GridPosition.X;

            if (checkRight)
            {
                while (true)
                {
                    col++;
                    if (Array.Exists(spheres, s => s.GridPosition.X == col && s.GridPosition.Y == row))
                    {
                        list.Add(new Models.GridPosition(col, row));
                    }
                    else
                    {
                        break;
                    }
                }
            }

            row = startSphere.GridPosition.Y;
            col = startSphere.GridPosition.X;

            if (checkLeft)
            {
                while (true)
                {
                    col--;
                    if (Array.Exists(spheres, s => s.GridPosition.X == col && s.GridPosition.Y == row))
                    {
                        list.Add(new Models.GridPosition(col, row));
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // The count includes the start cell, so with a MatchMinLen of 3 the start plus two
            // neighbours is enough.
            return list.Count >= ClientGameSettings.MatchMinLen;
        }
    }
}
