/*
 * Data for one board stone: color, type and visibility.
 */
namespace Minonix.Client.Battle.StoneBoard
{
    public interface IStoneModel
    {
        StoneColor Color { get; set; }

        StoneType Type { get; set; }

        bool IsVisible { get; set; }
    }
}
