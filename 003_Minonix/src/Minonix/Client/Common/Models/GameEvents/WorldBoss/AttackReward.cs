/*
 * Client copy of a boss attack reward with its id, identifier and chest list. The list reference
 * is shared with the source object.
 */
using System.Collections.Generic;
using Motor.Model.Boss;

namespace Minonix.Client.Common.Models.GameEvents.WorldBoss
{
    public class AttackReward
    {

        public AttackReward(Motor.Model.Boss.AttackReward attackReward)
        {
            Id = attackReward.Id;
            Identifier = attackReward.Identifier;
            Chests = attackReward.Chests;
        }

        public int Id { get; set; }
        public string Identifier { get; set; }
        public List<AttackRewardChest> Chests { get; set; }
    }
}
