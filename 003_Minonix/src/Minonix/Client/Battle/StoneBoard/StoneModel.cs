/*
 * Plain mutable data for one board cell: its color, type and visibility.
 */
namespace Minonix.Client.Battle.StoneBoard
{
    public class StoneModel : IStoneModel
    {
        public StoneColor Color { get; set; }
        public StoneType Type { get; set; }
        public bool IsVisible { get; set; }
    }
}
