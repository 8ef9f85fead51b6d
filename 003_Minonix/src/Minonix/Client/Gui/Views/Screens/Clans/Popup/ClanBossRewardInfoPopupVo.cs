/*
 * Parameters of the reward preview: BossId selects the boss in settings and ClanBossRewardLevel,
 * cast to int, indexes its defeat reward tiers.
 */
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Screens.Clans.Popup
{
    public class ClanBossRewardInfoPopupVo : IValueObject
    {
        #region Getter / Setters

        public string Name { get; set; }
        public bool IsDebug { get; set; }
        public int BossId { get; set; }
        public ClanBossRewardLevel ClanBossRewardLevel { get; set; }

        #endregion
    }
}
