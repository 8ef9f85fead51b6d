/*
 * Data for the not-enough-resources popup. The out-of-resources mediator's artifact and dust paths
 * fill it with Gems as Type and with BuyArtifact or BuyDust as the action, leaving GameChampion
 * unset.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.NotEnoughResources;
using Minonix.Client.Market.BuySuccessActions;

namespace Minonix.Client.Gui.Views.Popup.PopupVO
{
    public class NotEnoughResourcesVO : IValueObject
    {
        public NotEnoughResourcesVO()
        {

        }

        public string Name
        {
            get; set; 
        }

        public bool IsDebug
        {
            get; set;
        }

        public GameChampion GameChampion { get; set; }

        public NotEnoughResourcesType Type { get; set; }
        public NotEnoughResourcesActionType NotEnoughResourcesActionType { get; set; }
    }
}
