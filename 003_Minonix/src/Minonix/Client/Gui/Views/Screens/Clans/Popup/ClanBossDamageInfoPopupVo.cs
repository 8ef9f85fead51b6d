/*
 * Parameters of the damage popup; only BossId is read by the popup to select damage entries.
 */
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Screens.Clans.Popup
{
    public class ClanBossDamageInfoPopupVo : IValueObject
    {
        #region Getter / Setters

        public string Name { get; set; }
        public bool IsDebug { get; set; }
        public int BossId { get; set; }

        #endregion
    }
}
