/*
 * Holds the PvP unlock mission and the wins needed per chest. It also holds the bot turn timings
 * and the fixed champion and unit lineups for the tutorial match.
 */
using System.Collections.Generic;
using Motor.Protocol.Messages;

namespace Motor.Model
{
    public class PvpSettings
    {
        public int OpenAfterMission { get; set; }
        public int WinsForChest { get; set; }
        public PvpBotTimings BotTimings { get; set; }
        public EnemyChampion TutorialBotChampion { get; set; }
        public List<EnemyUnit> TutorialBotUnits { get; set; }
        public List<EnemyUnit> TutorialPlayerUnits { get; set; }
    }
}
