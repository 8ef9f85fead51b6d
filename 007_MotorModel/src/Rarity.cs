/*
 * Describes a rarity tier, found by Number through BaseWeightsSettings.GetRarity, with a level
 * cap, an XP curve and cost values.
 */
namespace Motor.Model
{
    public class Rarity : IRarity
    {
        public int Number { get; set; }
        public int MaxLvl { get; set; }
        public float XpCurve { get; set; }
        public int BaseCost { get; set; }
        public int CostPerLevel { get; set; }
    }
}
