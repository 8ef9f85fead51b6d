/*
 * Pairs a stone model with its grid position; both setters are public, so either can be replaced
 * in place.
 */
namespace Minonix.Client.Battle.StoneBoard
{
    public class GridStone
    {
        public GridStone(IStoneModel model, GridPosition position)
        {
            Model = model;
            Position = position;
        }

        public IStoneModel Model { get; set; }

        public GridPosition Position { get; set; }
    }
}
