/*
 * Holds the chance of a fast turn, plus minimum and maximum times for fast and slow bot turns.
 */
namespace Motor.Model
{
    public class PvpBotTimings
    {
        public int FastTurnProbability { get; set; }
        public int FastTurnTimeMin { get; set; }
        public int FastTurnTimeMax { get; set; }
        public int SlowTurnTimeMin { get; set; }
        public int SlowTurnTimeMax { get; set; }
    }
}
