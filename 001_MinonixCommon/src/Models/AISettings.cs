/*
 * Groups three integer settings that BattleWave carries in its AISettings property.
 */
namespace Minonix.Common.Models
{
    public class AISettings
    {
        public int MaxCardsPerTurn { get; set; }

        public int MaxStonesInMatch { get; set; }

        public int BestColorMatch { get; set; }
    }
}
