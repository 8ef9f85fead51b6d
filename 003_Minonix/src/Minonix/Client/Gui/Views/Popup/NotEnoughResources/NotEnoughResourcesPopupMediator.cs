using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.OutOfResources;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Store;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views.Popup.NotEnoughResources
{
	/// <summary>
	/// Routes the popup button: guardians go to the deck builder, gems and coins to the matching
	/// shop tab.
	/// </summary>
	class NotEnoughResourcesPopupMediator : Mediator
	{
		[UsedImplicitly, Inject]
		public NotEnoughResourcesPopup View { get; set; }

		[UsedImplicitly, Inject]
		public INavigationService NavigationService { get; set; }

		[UsedImplicitly, Inject]
		public IViewManager ViewManager { get; set; }

		public override void OnRegister()
		{
			View.ButtonClickSignal.AddListener(CollectionButtonClickHandler);
		}

		public override void OnRemove()
		{
			View.ButtonClickSignal.RemoveListener(CollectionButtonClickHandler);
		}

		private void CollectionButtonClickHandler(GameChampion champion)
		{
			switch (View.Data.Type)
			{
				case NotEnoughResourcesType.Guardians:
					ViewManager.CloseAllViews(true);
					NavigationService.Navigate<DeckBuilderScreenView>(NavigationService.GetScreen<DeckBuilderScreenView>());
					break;
				case NotEnoughResourcesType.Gems:
					ViewManager.CloseAllViews(true);
					OpenShop(MarketItemType.Gems);
					break;
				case NotEnoughResourcesType.Coins:
					ViewManager.CloseAllViews(true);
					OpenShop(MarketItemType.Coins);
					break;
			}
		}

        /// <summary>
        /// Checks open tab in shop. If shop already opens go to the tab, else navigate to shop with tab.
        /// </summary>
		private void OpenShop(MarketItemType type)
		{
			// Check available shop screen
			var shopScreen = NavigationService.GetScreen<ShopScreenView>();
			// Without a registered shop screen, or without a current screen, nothing happens,
			// though all views were already closed.
			if (shopScreen == null) 
			{
				return;
			}

			var current = NavigationService.Navigator.GetCurrent();
			if (current == null)
			{
				return;
			}

            if (current.GetType() == typeof(ShopScreenView)) // if shop was opened, just need go to other tab
            {
                if (current.Parametrs != null)
                {
                    // Shop parameters are read by position: index 0 is the tab, index 1 the action
                    // type.
                    var tab = ((MarketItemType)current.Parametrs[0]);
                    if (tab == type) // Check current tab if is not double - select
                    {
                        // Already on the requested tab, so no screen update is made.
                        return;
                    }

                    current.Parametrs[0] = type;
                    current.Parametrs = new object[] { type, View.Data.NotEnoughResourcesActionType };
                }
                else // need only go to action tab
                {
                    current.Parametrs = new object[] { type, View.Data.NotEnoughResourcesActionType };
                }

                // The open shop is updated in place instead of being navigated to again.
                current.UpdateScreen();
            }
            else    //need open new "ShopScreen"
            {
                NavigationService.Navigate<IScreen>(shopScreen, null, type, View.Data.NotEnoughResourcesActionType);
            }
		}
	}
}
