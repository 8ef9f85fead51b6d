/*
 * Gives the damage and heal values for matching a given number of stones.
 */
namespace Motor.Model.Settings
{
    public class StonesMatchCoefficient
    {
        public int StonesCount { get; set; }
        public int Damage { get; set; }
        public int Heal { get; set; }
    }
}
