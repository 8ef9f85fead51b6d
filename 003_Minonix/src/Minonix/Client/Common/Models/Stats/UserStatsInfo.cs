/*
 * Client-side copy of a player's stats, HP and four elemental values, either set to defaults or
 * copied field by field from the protocol message of the same name.
 */
using Motor.Protocol.Messages;

namespace Minonix.Client.Common.Models.Stats
{
    public class UserStatsInfo
    {
        public UserStatsInfo()
        {
            // Defaults are HP 1 and zero for every element.
            Hp = 1;
            Fire = 0;
            Earth = 0;
            Water = 0;
            Wind = 0;
        }

        public UserStatsInfo(Motor.Protocol.Messages.UserStatsInfo userStatsInfo)
        {
            Hp = userStatsInfo.HP;
            Fire = userStatsInfo.Fire;
            Earth = userStatsInfo.Earth;
            Water = userStatsInfo.Water;
            Wind = userStatsInfo.Wind;
        }

        public int Hp { get; set; }
        public int Fire { get; set; }
        public int Earth { get; set; }
        public int Water { get; set; }
        public int Wind { get; set; }
    }
}
