/*
 * Plain data for one move between two grid positions, plus a dictionary of matches keyed by int.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.StoneBoard;

namespace Minonix.Client.Battle.AI
{
    public class MoveResult
    {
        public GridPosition position1;
        public GridPosition position2;

        public Dictionary<int, int> matches;

        public MoveResult()
        { }
    }
}
