using System.Collections.Generic;
using Motor.Protocol.Messages;

namespace Motor.Model
{
    /// <summary>
    /// A group of missions within a campaign; a special quest carries its SpecialParameters.
    /// </summary>
    public class Quest
    {
        public int Id { get; set; }
        public string Identifier { get; set; }
        public int Order { get; set; }
        public bool IsSpecial { get; set; }
        public SpecialQuestParameters SpecialParameters { get; set; }
        /// <summary>
        /// Given for finishing the quest.
        /// </summary>
        public List<GameItem> Rewards { get; set; }
    }
}
