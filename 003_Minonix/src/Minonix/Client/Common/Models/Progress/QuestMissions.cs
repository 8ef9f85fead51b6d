using Minonix.Client.Core;
using Motor.Model;

namespace Minonix.Client.Common.Models.Progress
{
    /// <summary>
    /// Groups a campaign, one of its quests and that quest's missions.
    /// </summary>
    public class QuestMissions
    {
        public QuestMissions()
        {
        }

        /// <summary>
        /// Кампания
        /// </summary>
        public Campaign Campaign { get; set; }

        /// <summary>
        /// Итем списка квестов
        /// </summary>
        public Quest Quest { get; set; }

        /// <summary>
        /// Миссии итема квеста
        /// </summary>
        public Mission[] Missions { get; set; }
    }
}
