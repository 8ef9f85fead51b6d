/*
 * One row of the rewards info popup: a league's id and identifier, its chest list and the chest id
 * to mark as best. The same best id is shared by all rows.
 */
namespace Minonix.Client.Gui.Views.WorldBoss.Popups.BossRewardsInfo
{
    using System.Collections.Generic;
    using Motor.Model.Boss;

    public class BossRewardsInfo
    {
        public int Id { get; set; }
        public string Identifier { get; set; }
        public List<AttackRewardChest> Chests { get; set; }
        public string BestChestId { get; set; }
    }
}
