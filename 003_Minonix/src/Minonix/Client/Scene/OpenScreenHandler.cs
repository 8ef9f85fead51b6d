/*
 * Generic load-scene handler that closes all open views and navigates to screen type T. It does
 * nothing when T's screen is not available or the navigator has no current screen.
 */
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Scene
{
    public class OpenScreenHandler<T> : ILoadSceneHandler where T : ScreenBase
    {
        public void Run()
        {
            var screen = NavigationService.Instance.GetScreen<T>() as IScreen;
            if (screen == null)
            {
                return;
            }

            var currentScreen = NavigationService.Instance.Navigator.GetCurrent();
            if (currentScreen == null)
            {
                return;
            }

            ViewManager.Instance.CloseAllViews(true);
            NavigationService.Instance.Navigate(screen);
        }
    }
}
