/*
 * Reward collection data: a reward identified by an int or a string id, plus a tutorial flag.
 */
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup.PopupVO
{
    public class CollectRewardVO: IValueObject
    {
        public int IntId;
        public string StringId;
        public bool IsTutorial;
        public string Name { get; set; }
        public bool IsDebug { get; set; }
    }
}
