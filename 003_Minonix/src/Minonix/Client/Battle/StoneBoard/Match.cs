/*
 * Groups the stones of one match with its index and rejects stones of mixed colours; the colour is
 * read from the first stone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minonix.Client.Battle.StoneBoard
{
    public class Match
    {
        public Match(IEnumerable<GridStone> stones, int index)
        {
            if (stones == null)
                throw new ArgumentNullException("stones");

            // An array argument is kept as is rather than copied, so later changes to it show
            // through Stones.
            Stones = stones as GridStone[] ?? stones.ToArray();

            if (Stones.Any(stone => stone.Model.Color != Color))
                throw new ArgumentException(">1 colors in match", "stones");

            Index = index;
        }

        public GridStone[] Stones { get; private set; }

        public StoneColor Color { get { return Stones[0].Model.Color; } }

        public int ElementCount { get { return Stones.Length; } }

        public int Index { get; private set; }
    }
}
