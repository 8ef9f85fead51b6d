/*
 * Value object shared by the clan popups: ClanInfoPopup reads ClanInfo, and ClanMemberInfoPopup
 * reads ClanMemberModel and writes rank changes back to it.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Motor.Protocol.Statistics;

namespace Minonix.Client.Gui.Views.Popup.ClanInfo
{
    public class ClanInfoPopupVo : IValueObject
    {
        public string Name { get; set; }
        public bool IsDebug { get; set; }
        public global::Motor.Protocol.Statistics.ClanInfo ClanInfo { get; set; }
        public ClanMemberModel ClanMemberModel { get; set; }
    }
}
