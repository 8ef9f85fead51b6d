/*
 * Popup data: a name and a flag that switches the invite popup to debug data.
 */
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup.InviteFriends {
    public class InviteFriendsVO : IValueObject {
        public string Name {
            get;
            set;
        }

        public bool IsDebug {
            get;
            set;
        }
    }
}
