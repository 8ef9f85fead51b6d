namespace Motor.Model.Boss
{
    /// <summary>
    /// World boss damage factors of units and spells of one rarity.
    /// </summary>
    public class RarityDamageFactor
    {
        public int Rarity { get; set; }
        public int UnitFactor { get; set; }
        public int SpellFactor { get; set; }
    }
}
