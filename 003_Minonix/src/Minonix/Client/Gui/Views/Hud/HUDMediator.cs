/*
 * Links the HUD view to the user's wallet and energy, and routes currency button clicks to the
 * shop. On register it subscribes to coin, gem and dust changes and to energy and max-energy
 * changes, then pushes every current value to the view without animation. Later changes update the
 * view as they happen. Energy changes only set a flag, and the view reads the new value in its
 * next Update. A currency click either changes the tab of a shop that is already open or navigates
 * to the shop with the chosen item type.
 */
using System;
using strange.extensions.mediation.impl;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.Store;
using Minonix.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Common.Models.Progress;

namespace Minonix.Client.Gui.Views.Hud
{
    public class HUDMediator : Mediator
    {
        #region Injected Properties     
        [Inject]
        public IApp App { get; set; }

        [Inject]
        public HUDView View { get; set; }

        [Inject]
        public IDataService DataService { get; set; }

        [Inject]
        public INavigationService NavigationService { get; set; }

        #endregion

        #region Overrides
        public override void OnRegister()
        {
            base.OnRegister();

            // The click listener and all model listeners added here are removed in OnRemove. Each
            // one must stay paired with its removal, or a removed mediator would keep receiving
            // events.
            View.ButtonClickedSignal.AddListener(ButtonClicked);
            // Makes the view refresh the energy count on its next frame, even before any energy
            // change occurs.
            View.UpdateEnergy = true;
            App.UserInfo.Wallet.AddChangedListener(CurrencyType.Coins, Coins_Changed);
            App.UserInfo.Wallet.AddChangedListener(CurrencyType.Gems, Gems_Changed);
            App.UserInfo.Wallet.AddChangedListener(CurrencyType.Dust, Dust_Changed);
            App.UserInfo.Energy.Changed += Energy_Changed;
            App.UserInfo.MaxEnergy.Changed += MaxEnergy_Changed;
            // Initial sync with animation off, so the HUD opens already showing the current
            // values.
            UpdateHandler();            
        }

        public override void OnRemove()
        {
            // Base removal runs first here, while OnRegister calls the base first as well. The
            // unsubscriptions that follow rely on View and App still being set.
            base.OnRemove();
            View.ButtonClickedSignal.RemoveListener(ButtonClicked);
            App.UserInfo.Wallet.RemoveChangedListener(CurrencyType.Coins, Coins_Changed);
            App.UserInfo.Wallet.RemoveChangedListener(CurrencyType.Gems, Gems_Changed);
            App.UserInfo.Wallet.RemoveChangedListener(CurrencyType.Dust, Dust_Changed);
            App.UserInfo.Energy.Changed -= Energy_Changed;
            App.UserInfo.MaxEnergy.Changed -= MaxEnergy_Changed;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Maps the clicked HUD button to a shop item type. Any button type that is not Coin, Gem
        /// or Dust keeps the Coins default.
        /// </summary>
        private void ButtonClicked(HudButtonType type)
        {
            MarketItemType marketItemType = MarketItemType.Coins;

            switch (type)
            {
                case HudButtonType.Coin:
                    marketItemType = MarketItemType.Coins;
                    break;
                case HudButtonType.Gem:
                    marketItemType = MarketItemType.Gems;
                    break;
                case HudButtonType.Dust:
                    marketItemType = MarketItemType.Dust;
                    break;
            }

            // The click is ignored when the navigation service has no shop screen.
            var shopScreen = NavigationService.GetScreen<ShopScreenView>();
            if (shopScreen == null)
            {
                return;
            }

            var currentScreen = NavigationService.Navigator.GetCurrent();
            if (currentScreen == null)
            {
                return;
            }

            // When the shop is already showing, its first parameter holds the current item type.
            // The shop is updated in place instead of being navigated to again.
            if (currentScreen.GetType() == typeof(ShopScreenView))
            {
                if (currentScreen.Parametrs != null)
                {
                    var currentType =
                            (MarketItemType)currentScreen.Parametrs[0];
                    // Example: the shop shows Coins and Coin is clicked, so nothing happens. If
                    // Gem is clicked instead, the parameter becomes Gems and the screen is
                    // refreshed.
                    if (currentType == marketItemType)
                    {
                        return;
                    }
                    currentScreen.Parametrs[0] = marketItemType;
                }
                else
                {
                    // A shop opened without parameters gets a new array whose first element is the
                    // chosen type.
                    currentScreen.Parametrs = new object[] { marketItemType };
                }
                currentScreen.UpdateScreen();
            }
            else
            {
                // From any other screen the shop is opened with the item type as its parameter.
                NavigationService.Navigate(shopScreen,null ,marketItemType);
            }
        }

        #endregion

        /// <summary>
        /// Refreshes all values again when the component is re-enabled, since changes made while it
        /// was disabled may not be shown.
        /// </summary>
        public void OnEnable()
        {
            UpdateHandler();
        }

        private void MaxEnergy_Changed(int obj)
        {
            View.SetMaxEnergy(obj);
        }

        private void Energy_Changed(int obj)
        {
            // Only sets the flag. HUDView.Update then animates to the latest energy value once per
            // frame, however many changes arrived.
            View.UpdateEnergy=true;
        }

        private void Gems_Changed(int obj)
        {
            View.SetDiamonds(obj);
        }

        private void Dust_Changed(int obj)
        {
            View.SetDust(obj);
        }

        private void Coins_Changed(int obj)
        {
            View.SetCoins(obj);
        }

        /// <summary>
        /// Guards against an unset View. Every value is written without animation, and the max
        /// energy is set after the energy.
        /// </summary>
        private void UpdateHandler()
        {
            if (View == null)
            {
                return;
            }
            View.SetDust(App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Dust), false);
            View.SetCoins(App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Coins), false);
            View.SetDiamonds(App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Gems), false);
            View.SetEnergy(App.UserInfo.Energy.Value, false);
            View.SetMaxEnergy(App.UserInfo.MaxEnergy.Value, false);
            View.SetLevel(App.UserInfo.Progress, false);
        }
    }
}
