/*
 * Parameters for State.SwapStones, carrying the source and destination grid positions of a stone
 * swap in fields fixed at construction.
 */
using Minonix.Client.Battle.StoneBoard;

namespace Minonix.Client.Battle.StateMachine.Parameters
{
    public sealed class SwapStonesParameters : StateParameters
    {
        public readonly GridPosition Src;
        public readonly GridPosition Dest;

        public SwapStonesParameters(GridPosition src, GridPosition dest) :
            base(State.SwapStones)
        {
            Src = src;
            Dest = dest;
        }
    }
}
