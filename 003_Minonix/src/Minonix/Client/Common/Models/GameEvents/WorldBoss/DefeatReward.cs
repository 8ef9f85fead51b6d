/*
 * Read-only client copy of a boss defeat reward, holding its id, identifier, minimum total damage
 * value and reward item list, all set once in the constructor.
 */
using System.Collections.Generic;
using Motor.Protocol.Messages;

namespace Minonix.Client.Common.Models.GameEvents.WorldBoss
{
    public class DefeatReward
    {
        public DefeatReward(Motor.Model.Boss.DefeatReward defeatRewards)
        {
            Id = defeatRewards.Id;
            MinTotalDamage = defeatRewards.MinTotalDamage;
            Reward = defeatRewards.Reward;
            Identifier = defeatRewards.Identifier;
        }

        public int Id { get; private set; }
        public string Identifier { get; private set; }
        public int MinTotalDamage { get; private set; }
        public List<GameItem> Reward { get; private set; }
    }
}
