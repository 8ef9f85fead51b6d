using System.Collections.Generic;

namespace Motor.Model.Bot
{
    /// <summary>
    /// How a computer opponent answers battle events with emotions.
    /// </summary>
    public class BotBehavior
    {
        public int Id { get; set; }
        /// <summary>
        /// Behaviors with this set may be picked for a PvP bot.
        /// </summary>
        public bool ForPvp { get; set; }
        public List<BotEmotion> Emotions { get; set; }
    }
}
