/*
 * Splits percentages so that spell chance is 100 minus unit chance; a unit chance of 70 gives 30.
 */
namespace Motor.Model.Settings
{
    public class CardDropChance
    {
        public int ValueX { get; set; }

        public int UnitChance { get; set; }

        public int SpellChance => 100 - UnitChance;
    }
}
