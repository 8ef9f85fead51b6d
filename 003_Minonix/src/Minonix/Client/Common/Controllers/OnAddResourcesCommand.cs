/*
 * Chooses the navigation step after the player adds resources, based on the injected
 * NotEnoughResourcesActionType. Nothing leaves the current screen as it is. The listed flows go
 * back to the previous screen. BuySlotAction first sets DoSpecialAction on the SelectChampion
 * screen and then goes back. Values not named in the switch do nothing.
 */
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens.SelectChampion;
using Minonix.Client.Market.BuySuccessActions;
using strange.extensions.command.impl;

namespace Minonix.Client.Common.Controllers
{
    public class OnAddResourcesCommand : Command
    {
        [Inject]
        public NotEnoughResourcesActionType NotEnoughResourcesActionType { get; set; }

        [Inject]
        public INavigationService NavigationService { get; set; }

        public override void Execute()
        {
            switch (NotEnoughResourcesActionType)
            {
                case NotEnoughResourcesActionType.Nothing:
                    break;

                case NotEnoughResourcesActionType.CreateClan:
                case NotEnoughResourcesActionType.ChangeClanBadge:
                case NotEnoughResourcesActionType.Evolve:
                case NotEnoughResourcesActionType.Upgrade:
                case NotEnoughResourcesActionType.SelectChampion:
                case NotEnoughResourcesActionType.Obelisk:
                case NotEnoughResourcesActionType.BuyDust:
                    NavigationService.GoBack();
                    break;

                case NotEnoughResourcesActionType.BuySlotAction:
                    var view = NavigationService.GetScreen<SelectChampionScreenView>();
                    // The flag is set on the screen object before GoBack runs.
                    view.DoSpecialAction = true;
                    NavigationService.GoBack();
                    break;

            }
        }
    }
}
