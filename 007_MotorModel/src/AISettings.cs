/*
 * Holds three integer limits for computer-controlled play, with no logic of its own.
 */
namespace Motor.Model
{
    public class AISettings
    {
        public int MaxCardsPerTurn { get; set; }
        public int MaxStonesInMatch { get; set; }
        public int BestColorMatch { get; set; }
    }
}
