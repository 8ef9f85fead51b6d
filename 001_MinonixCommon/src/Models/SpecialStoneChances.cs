/*
 * Four integer chances, one per special stone kind, carried by each BattleWave.
 */
namespace Minonix.Common.Models
{
    public class SpecialStoneChances
    {
        public int BombStone { get; set; }

        public int VerticalBombStone { get; set; }

        public int HorizontalBombStone { get; set; }

        public int LightningBombStone { get; set; }
    }
}
