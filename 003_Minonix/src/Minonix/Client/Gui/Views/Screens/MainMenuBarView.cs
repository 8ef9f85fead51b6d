using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens
{
    /// <summary>
    /// Main menu bar that maps each of its five buttons to a MenuButton value and dispatches that
    /// value through ButtonClickedSignal, which MainMenuMediator listens to.
    /// </summary>
    public class MainMenuBarView: global::Scripts.Common.View
    {
        public enum MenuButton
        {
            /// <summary>
            /// Collection is 0 and the rest follow as 1 to 4.
            /// </summary>
            Collection = 0,
            Pvp,
            WorldMap,
            Obelisks,
            Settings
        }

        [SerializeField]
        private tk2dUIItem _decksButton;

        [SerializeField]
        private tk2dUIItem _pvpButton;

        [SerializeField]
        private tk2dUIItem _mapButton;

        [SerializeField]
        private tk2dUIItem _obelisksButton;

        [SerializeField]
        private tk2dUIItem _settingsButton;

        internal Signal<MenuButton> ButtonClickedSignal = new Signal<MenuButton>();

        protected override void Awake()
        {
            base.Awake();

            // Subscribed once in Awake, so clicks are passed on for the whole life of the view.
            _decksButton.OnClick += () => ButtonPress(MenuButton.Collection);
            _pvpButton.OnClick += () => ButtonPress(MenuButton.Pvp);
            _mapButton.OnClick += () => ButtonPress(MenuButton.WorldMap);
            _obelisksButton.OnClick += () => ButtonPress(MenuButton.Obelisks);
            _settingsButton.OnClick += () => ButtonPress(MenuButton.Settings);
        }

        private void ButtonPress(MenuButton button)
        {
            ButtonClickedSignal.Dispatch(button);
        }
    }
}
