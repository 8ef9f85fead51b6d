/*
 * Data for one mailbox entry. Type selects how the mediator handles it, Id is what the mail-box
 * service calls receive, GameItem carries the promo item, and ClanRights picks the text of
 * leadership notices.
 */
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;

namespace Minonix.Client.Gui.Views.Popup.MailBox
{
    public class MailBoxVo
    {
        public MailBoxType Type { get; set; }
        public ObjectId Id { get; set; }
        public string FbId { get; set; }
        public ObjectId CharacterId { get; set; }
        public string Name { get; set; }
        public int Level { get; set; }
        public int PvpScore { get; set; }
        public GameItem GameItem { get; set; }
        public ClanRights ClanRights { get; set; }
    }
}
