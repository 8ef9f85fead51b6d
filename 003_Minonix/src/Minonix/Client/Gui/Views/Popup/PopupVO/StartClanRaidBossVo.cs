/*
 * Start data for a clan raid boss: the mission fields of StartMissionVO, plus the boss champion
 * with current and total hit points.
 */
using Minonix.Client.Common.Models;

namespace Minonix.Client.Gui.Views.Popup.PopupVO
{
    public class StartClanRaidBossVo : StartMissionVO
    {
        public StartClanRaidBossVo()
        {
        }

        public ClanGameChampion ClanGameChampion { get; set; }
        public int CurrentHp { get; set; }
        public int TotalHp { get; set; }
    }
}
