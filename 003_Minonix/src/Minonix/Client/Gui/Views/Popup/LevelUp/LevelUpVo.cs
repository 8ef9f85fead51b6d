/*
 * Value object for LevelUpPopup; the popup reads only LevelupRewardInfo from it.
 */
using Minonix.Client.Gui.Services;
using Motor.Protocol.Messages;

namespace Minonix.Client.Gui.Views.Popup.LevelUp {
    public class LevelUpVo : IValueObject {
        public string Name { get; set; }

        public bool IsDebug { get; set; }

        public LevelupRewardInfo LevelupRewardInfo { get; set; }
    }
}
