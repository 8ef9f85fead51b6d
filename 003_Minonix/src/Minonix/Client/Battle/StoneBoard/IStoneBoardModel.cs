/*
 * Holds the stone grid with its size and minimum chain length, fills it from color probabilities
 * or a predefined set, and performs swaps, stone changes and destruction, reporting each through
 * events.
 */
using System;

namespace Minonix.Client.Battle.StoneBoard
{
    public interface IStoneBoardModel
    {
        int RowCount { get; set; }

        int ColCount { get; set; }

        int MinChainLen { get; set; }

        IStoneModel[,] Stones { get; set; }

        event FilledEventHandler Filled;

        event SwappedEventHandler Swapped;

        event MatchedEventHandler Matched;

        event FellEventHandler Fell;

        event Action TurnCompleted;

        event StoneChangedHandler StoneChanged;

        event StonesDestroyedEventHandler StonesDestroyed;

        /// <summary>
        /// Takes a weight for each StoneColor used when filling.
        /// </summary>
        void Init(System.Collections.Generic.Dictionary<StoneColor, int> probabilities);

        void Fill(IStoneModel[,] predefinedSet);

        bool IsAllowedSwap(GridPosition pos1, GridPosition pos2);

        void SwapStones(GridPosition pos1, GridPosition pos2);

        void SetStone(int row, int col, StoneColor color);

        /// <summary>
        /// Shares its signature with the controller's DestroyStones.
        /// </summary>
        void DestroyStones(System.Predicate<GridStone> match, int amount, bool blowMatches);

        void SetSwapRestriction(GridPosition position1, GridPosition position2);
    }
}
