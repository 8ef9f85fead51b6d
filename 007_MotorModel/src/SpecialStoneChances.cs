/*
 * Holds chance values for bomb, vertical bomb, horizontal bomb and lightning bomb stones.
 */
namespace Motor.Model
{
    public class SpecialStoneChances
    {
        public int BombStone { get; set; }
        public int VerticalBombStone { get; set; }
        public int HorizontalBombStone { get; set; }
        public int LightningBombStone { get; set; }
    }
}
