using System.Collections.Generic;

namespace Motor.Model.Bot
{
    /// <summary>
    /// Trigger scores add up; at MaxTriggerScore one of the weighted emotions is shown and the
    /// slot rests for Delay turns.
    /// </summary>
    public class BotEmotion
    {
        public string Name { get; set; }
        public int MaxTriggerScore { get; set; }
        public int Delay { get; set; }
        public List<TriggerScore> Scores { get; set; }
        public List<EmotionWeight> EmotionWeights { get; set; }
    }
}
