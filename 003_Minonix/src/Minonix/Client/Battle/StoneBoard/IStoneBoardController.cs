/*
 * Defines the stone board's event delegates, stone colors, types and swap results, and the
 * controller between input and board: it checks and performs swaps, selects stones, sets or
 * destroys stones and restricts swaps, raising events around swaps and selection changes.
 */
using Minonix.Client.Common;

namespace Minonix.Client.Battle.StoneBoard
{
    /// <summary>
    /// shifts is a row by column grid; fallingStones is jagged, so each inner array may differ in
    /// length.
    /// </summary>
    public delegate void FellEventHandler(int[,] shifts, IStoneModel[][] fallingStones);

    public delegate void FilledEventHandler(IStoneBoardModel stoneBoardModel, IStoneModel[,] field);

    public delegate void MatchedEventHandler(bool isCascade, System.Collections.Generic.List<Match> matches);

    public delegate void MatchBlowingUpEventHandler(bool isCascade, System.Collections.Generic.List<Match> matches, IStoneView[][] stoneViews, int matchIndex);

    public delegate void MatchingEventHandler(bool isCascade, Match match);

    public delegate void StoneChangedHandler(int row, int col, IStoneModel stone);

    public delegate void StonesDestroyedEventHandler(GridStone[] stones);

    public delegate void SwappedEventHandler(GridPosition pos1, GridPosition pos2, SwapResult result);

    public delegate void StoneSelectionChangedHandler(GridPosition oldSelection, GridPosition newSelection);

    /// <summary>
    /// Values start at 1, so a default StoneColor of 0 matches no named color.
    /// </summary>
    public enum StoneColor
    {
        Heal = 1,
        Yellow,
        Red,
        Green,
        Blue
    }

    public enum StoneType
    {
        Simple = 0,
        Bomb,
        VerticalBomb,
        HorizontalBomb,
        LightningBomb
    }

    public enum SwapResult
    {
        /// <summary>
        /// Swapped and Successful are aliases of Valid, so all three equal 0 and compare equal;
        /// Invalid is 1 and Forbidden is 2.
        /// </summary>
        Valid, Invalid, Forbidden, Swapped = Valid, Successful = Valid
    }

    public interface IStoneBoardController : IModelController<IStoneBoardView, IStoneBoardModel>
    {
        event System.Action SwapStarted;

        event SwappedEventHandler Swapped;

        event System.Action SwapFinished;

        event StoneSelectionChangedHandler StoneSelectionChanged;

        bool InputAllowed { get; set; }

        bool IsAllowedSwap(GridPosition pos1, GridPosition pos2);

        bool SwapStones(GridPosition pos1, GridPosition pos2);

        bool SelectStone(GridPosition pos);

        void ResetState();

        void SetStone(int row, int col, StoneColor color);

        void DestroyStones(System.Predicate<GridStone> match, int amount, bool blowMatches);

        void SetSwapRestriction(GridPosition position1, GridPosition position2);
    }
}
