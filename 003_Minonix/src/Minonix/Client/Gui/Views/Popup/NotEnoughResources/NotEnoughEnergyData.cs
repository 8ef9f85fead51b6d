/*
 * Carries the state of the no-energy popup: which option buttons to show, the energy amount to
 * offer, and the mission to start after a purchase or a rewarded video.
 */
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.OutOfResources;

namespace Minonix.Client.Gui.Views.Popup.NotEnoughResources
{
    public class NotEnoughEnergyData : IValueObject
    {
        public OutOfResourcesType OutOfResourcesType;
        public string Name { get; set; }
        public bool IsDebug { get; set; }
        public bool IsFriendRequest { get; set; }
        public bool IsVideoAvailable { get; set; }
        public OnBuyCompleteActionType OnBuyCompleteActionType;
        public long Amount;
        public int MissionId;
    }
}
