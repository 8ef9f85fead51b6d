/*
 * Navigates between IScreen views through a Navigator of ScreenBase. It supports a bootstrap
 * screen, going back, a direction flag and typed screen lookup.
 */
using System;

namespace Minonix.Client.Gui.Services
{
    public interface INavigationService
    {
        Navigator<ScreenBase> Navigator { get; }
        bool IsMoveForward { get; }
        void Navigate <T> (T screen) where T : class, IScreen;
        /// <summary>
        /// action receives the target screen, and parametrs is a params array, so callers can list
        /// the extra arguments inline.
        /// </summary>
        void Navigate<T>(T screen, Action<T> action, params object[] parametrs) where T : class, IScreen;
        bool CanNavigateTo<T>() where T : class, IScreen;
        void SetBootstrap<T>() where T : class, IScreen;
        void OnBootstrap();
        void GoBack();
        T GetScreen<T>() where T: class, IScreen;
    }
}
