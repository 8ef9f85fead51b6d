/*
 * Load-scene handler that, when no world boss reward is pending, navigates to WorldBossView. It
 * then dispatches OpenBossStartViewSignal, resolved from the GUI injection binder. No signal is
 * dispatched if navigation did not happen.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.WorldBoss;
using Minonix.Client.Gui.Views.WorldBoss.Signals;
using strange.framework.api;

namespace Minonix.Client.Scene.Context
{
    public sealed class OpenBossScreenHandler : ILoadSceneHandler
    {
        public void Run()
        {
            if (App.Instance.UserInfo.WorldBossReward != null)
            {
                return;
            }
            
            if (!OpenScreen<WorldBossView>())
            {
                return;
            }
            
            var openBossStart = ((IInstanceProvider)GuiBootstrap.Instance.GuiContext.injectionBinder)
                .GetInstance<OpenBossStartViewSignal>();
            if (openBossStart != null)
            {
                openBossStart.Dispatch();
            }
        }
        
        /// <summary>
        /// Returns false without navigating when screen T is not available or the navigator has no
        /// current screen. Unlike OpenScreenHandler, it does not close open views first.
        /// </summary>
        private bool OpenScreen<T>() where T : class, IScreen
        {
            var screen = NavigationService.Instance.GetScreen<T>() as IScreen;
            if (screen == null)
            {
                return false;
            }
            
            var currentScreen = NavigationService.Instance.Navigator.GetCurrent();
            if (currentScreen == null)
            {
                return false;
            }

            NavigationService.Instance.Navigate(screen);
            return true;
        }
    }
}
