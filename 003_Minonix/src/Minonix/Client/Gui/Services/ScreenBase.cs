using System;
using Minonix.Client.Gui.Widgets;
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Services
{
    /// <summary>
    /// A screen the navigation service moves between: it keeps the parameters it was opened with,
    /// and while enabled the Android back key takes the player to the previous screen.
    /// </summary>
    public abstract class ScreenBase : global::Scripts.Common.View, IScreen
    {
        [Inject]
        public INavigationService NavigationService { get; set; }

        public object[] Parametrs { get; set; }

        /// <summary>
        /// Dispatched when the screen loads, for its mediator to fetch what the screen shows.
        /// </summary>
        public Signal RequestDataSignal { get; private set; } = new Signal();

        /// <summary>
        /// Asks the screen to run its SpecialAction the next time it loads.
        /// </summary>
        public bool DoSpecialAction { get; set; }

        public abstract string GetTitle();

        public virtual void OnLoad(Action onComplete = null)
        {
            RequestDataSignal.Dispatch();
            if (onComplete != null) onComplete();
        }

        /// <summary>
        /// The navigator hides the screen in onComplete, so it must be called once unloading is done.
        /// </summary>
        public virtual void OnUnload(Action onComplete = null)
        {
            if (onComplete != null) onComplete();
        }

        /// <summary>
        /// Refreshes the screen after its parameters changed while it is shown.
        /// </summary>
        internal virtual void UpdateScreen()
        {
        }

        protected virtual void SpecialAction()
        {
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            EventController.OnAndroidBackClick += EventControllerOnAndroidBackClick;
        }

        protected override void OnDisable()
        {
            EventController.OnAndroidBackClick -= EventControllerOnAndroidBackClick;
            base.OnDisable();
        }

        protected virtual void EventControllerOnAndroidBackClick(bool flag)
        {
            NavigationService.GoBack();
        }
    }
}
