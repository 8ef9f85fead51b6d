/*
 * Plain data holder for a connect reward: dust and gem amounts plus one UserUnit, all settable.
 */
using Motor.Protocol.Messages;

namespace Minonix.Client.Common.Models
{
    public class ConnectReward
    {
        public ConnectReward()
        {
        }

        public int ConnectRewardDust { get; set; }

        public int ConnectRewardGems { get; set; }

        public UserUnit ConnectRewardUnit { get; set; }
    }
}
