/*
 * Load-scene handler that opens the shop on a given market item type, passing that type as the
 * screen's first parameter.
 */
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Store;

namespace Minonix.Client.Scene
{
    public class OpenShopHandler : ILoadSceneHandler
    {
        private MarketItemType _type;

        public OpenShopHandler(MarketItemType type)
        {
            _type = type;
        }

        public void Run()
        {
            var screen = NavigationService.Instance.GetScreen<ShopScreenView>();
            if (screen == null)
            {
                return;
            }
            
            var currentScreen = NavigationService.Instance.Navigator.GetCurrent();
            if (currentScreen == null)
            {
                return;
            }

            // When the shop is already the current screen it is refreshed in place instead of
            // being navigated to. The same type does nothing, and a different type overwrites
            // Parametrs[0]. A null parameter array is replaced by one holding the type, and
            // UpdateScreen then redraws the screen.
            if (currentScreen.GetType() == typeof(ShopScreenView))
            {
                if (currentScreen.Parametrs != null)
                {
                    var type = (MarketItemType) currentScreen.Parametrs[0];
                    if (type == _type)
                    {
                        return;
                    }

                    currentScreen.Parametrs[0] = _type;
                }
                else
                {
                    currentScreen.Parametrs = new object[] {_type};
                }

                currentScreen.UpdateScreen();
                return;
            }

            // Otherwise, navigation passes the type as the screen parameter.
            NavigationService.Instance.Navigate(screen, parametrs: _type);
        }
    }
}
