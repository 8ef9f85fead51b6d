using System.Collections.Generic;
using Motor.Protocol.Messages;

namespace Motor.Model.Boss
{
    /// <summary>
    /// Reward for a defeated boss, given to players whose total damage reached MinTotalDamage.
    /// </summary>
    public class DefeatReward
    {
        public int Id { get; set; }
        public string Identifier { get; set; }
        public int MinTotalDamage { get; set; }
        public List<GameItem> Reward { get; set; }
    }
}
