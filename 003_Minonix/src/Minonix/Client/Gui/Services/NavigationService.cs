using System;
using System.Linq;

namespace Minonix.Client.Gui.Services
{
    /// <summary>
    /// Moves between screens and keeps their history. A screen that was not registered with the
    /// navigator is looked up among the active objects the first time it is asked for.
    /// </summary>
    public class NavigationService : INavigationService
    {
        public static NavigationService Instance { get; private set; }

        private Type _bootstrapType;

        public NavigationService()
        {
            Navigator = new Navigator<ScreenBase>();
            Instance = this;
        }

        public Navigator<ScreenBase> Navigator { get; private set; }

        public bool IsMoveForward { get; private set; }

        public void Navigate<T>(T screen) where T : class, IScreen
        {
            Navigate(screen, null);
        }

        /// <summary>
        /// A screen already in the history is gone back to, dropping the screens above it; any
        /// other screen is put on top. The parameters are set before the screen loads, and the
        /// action runs on it afterwards.
        /// </summary>
        public void Navigate<T>(T screen, Action<T> action = null, params object[] parametrs) where T : class, IScreen
        {
            var target = screen as ScreenBase;
            if (target == null)
            {
                return;
            }
            if (!Navigator.Screens.ContainsKey(target.GetType()))
            {
                Navigator.Register(target.GetType(), target);
            }
            target.Parametrs = parametrs != null && parametrs.Length > 0 ? parametrs : null;

            var history = Navigator.History;
            if (history.Count == 0)
            {
                IsMoveForward = true;
                history.Push(target);
                target.gameObject.SetActive(true);
                target.OnLoad();
            }
            else if (history.Peek() != target)
            {
                var current = history.Peek();
                IsMoveForward = !history.Contains(target);
                if (IsMoveForward)
                {
                    history.Push(target);
                }
                else
                {
                    while (history.Peek() != target)
                    {
                        history.Pop();
                    }
                }
                Navigator.Transition(current, target);
            }

            if (action != null)
            {
                action(screen);
            }
        }

        public bool CanNavigateTo<T>() where T : class, IScreen
        {
            var screen = FindScreen(typeof(T));
            return screen != null && (Navigator.History.Count == 0 || Navigator.GetCurrent() != screen);
        }

        public void SetBootstrap<T>() where T : class, IScreen
        {
            _bootstrapType = typeof(T);
        }

        /// <summary>
        /// Starts the history afresh with the screen set by SetBootstrap: the screens that are up
        /// are registered (they can't be found once hidden) and hidden, all but that one.
        /// </summary>
        public void OnBootstrap()
        {
            var screen = _bootstrapType == null ? null : FindScreen(_bootstrapType);
            if (screen == null)
            {
                return;
            }
            foreach (var found in UnityEngine.Object.FindObjectsOfType<ScreenBase>())
            {
                if (!Navigator.Screens.ContainsKey(found.GetType())) Navigator.Register(found.GetType(), found);
            }
            foreach (var other in Navigator.Screens.Values)
            {
                if (other != screen) other.gameObject.SetActive(false);
            }
            Navigator.History.Clear();
            Navigate(screen);
        }

        /// <summary>
        /// Does nothing on the first screen of the history.
        /// </summary>
        public void GoBack()
        {
            if (Navigator.History.Count < 2)
            {
                return;
            }
            IsMoveForward = false;
            Navigator.GoBack();
        }

        public T GetScreen<T>() where T : class, IScreen
        {
            return FindScreen(typeof(T)) as T;
        }

        private ScreenBase FindScreen(Type type)
        {
            ScreenBase screen;
            if (!Navigator.Screens.TryGetValue(type, out screen))
            {
                screen = Navigator.Screens.Values.FirstOrDefault(type.IsInstanceOfType)
                    ?? UnityEngine.Object.FindObjectOfType(type) as ScreenBase;
                if (screen != null && !Navigator.Screens.ContainsKey(screen.GetType()))
                {
                    Navigator.Register(screen.GetType(), screen);
                }
            }
            return screen;
        }
    }
}
