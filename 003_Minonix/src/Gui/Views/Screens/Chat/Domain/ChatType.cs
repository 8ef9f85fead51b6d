/*
 * Distinguishes global, clan and private chat channels.
 */
namespace Gui.Views.Screens.Chat.Domain {
    public enum ChatType {
        Global,
        Clan,
        Private
    }
}
