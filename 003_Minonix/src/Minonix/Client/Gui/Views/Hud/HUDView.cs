/*
 * Main HUD view. It shows coins, gems, dust, energy with its maximum, and the player level with
 * its progress bar. It forwards clicks on the currency buttons as a HudButtonType signal for the
 * mediator. Button handlers are attached in OnEnable and detached in OnDisable. Energy is
 * refreshed in Update whenever the UpdateEnergy flag is set. SetDustMode swaps the energy and dust
 * layouts inside the layout sizer.
 */
using System;
using Minonix.Client.Common;
using UnityEngine;
using UnityEngine.UI;
using Minonix.Client.Core;
using Minonix.Client.Store;
using Minonix.Client.Common.Models;
using Minonix.Client.Common.Models.Progress;
using Minonix.Utils;
using Minonix.Utils.Logger;
using strange.extensions.signal.impl;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Gui.Views.Hud
{
    public class HUDView : global::Scripts.Common.View
    {
        #region Public fields
        /// <summary>
        /// Carries the type of the clicked currency button. The energy button is not among them and
        /// handles its own click.
        /// </summary>
        internal Signal<HudButtonType> ButtonClickedSignal = new Signal<HudButtonType>();
        #endregion

        #region Injected Properties
        /// <summary>
        /// Set by the mediator. It is cleared and consumed in the next Update call.
        /// </summary>
        public bool UpdateEnergy { get; set; }

        [Inject]
        public IApp App { get; set; }
        #endregion

        #region Private fields
        [SerializeField]
        private EnergyButton _energyButton;

        [SerializeField]
        private HudButton _dustButton;

        [SerializeField]
        private HudButton _diamondsButton;

        [SerializeField]
        private HudButton _coinsButton;

        [SerializeField]
        private bool _timerEnable;

        [SerializeField]
        private Text _level;

        [SerializeField]
        private tk2dUIProgressBar _levelProgress;

        [SerializeField]
        private tk2dUILayoutContainerSizer _containerSizer;

        [SerializeField]
        private tk2dUILayout _energyLayout;

        [SerializeField]
        private tk2dUILayout _dustLayout;

        /// <summary>
        /// Holds only the diamond, coin and dust buttons, in that order. Entries may be null, since
        /// the dust button is optional.
        /// </summary>
        private HudButton[] _hudButtons;
        #endregion

        #region Unity
        protected override void Awake()
        {
            base.Awake();
            _hudButtons = new[] { _diamondsButton, _coinsButton, _dustButton };
        }

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable keeps one handler per button, even when
        /// the object is toggled many times.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            foreach (var element in _hudButtons)
            {
                if (element != null)
                {
                    element.OnClick += OnHudBtnClickHandler;
                }
            }
            // Requires App to be injected before the first enable, because it reads the user's
            // progress.
            SetLevel(App.UserInfo.Progress, false);

        }

        private void Update()
        {
            if (UpdateEnergy)
            {
                // The flag is cleared before Animate runs, so a change arriving during this frame
                // raises it again for the next frame.
                UpdateEnergy = false;
                _energyButton.Animate(App.UserInfo.Energy.Value);
            }
        }

        private void OnHudBtnClickHandler(HudButtonType btnType)
        {
            ButtonClickedSignal.Dispatch(btnType);
        }

        private void OnDisable()
        {
            foreach (var element in _hudButtons)
            {
                if (element != null)
                {
                    element.OnClick -= OnHudBtnClickHandler;
                }
            }
        }

        #endregion

        #region Public
        public void SetCoins(int value, bool animated = true)
        {
            // Unlike SetDust, the coin and diamond setters do not check for a missing button, so
            // those fields must be assigned.
            _coinsButton.SetValueTo(value, animated);
        }

        public void SetDiamonds(int value, bool animated = true)
        {
            _diamondsButton.SetValueTo(value, animated);
        }

        public void SetEnergy(int value, bool animated = true)
        {
            _energyButton.Animate(value, animated);
        }

        public void SetMaxEnergy(int value, bool animated = true)
        {
            _energyButton.SetMaxEnergy(value, animated);
        }

        /// <summary>
        /// The level number is written as text, and the progress fraction goes to the tk2d progress
        /// bar through the Ext helper.
        /// </summary>
        public void SetLevel(IUserProgress progress, bool animated = true)
        {
            _level.text = progress.LevelInfo.Level.ToString();
            global::Ext.SetValue(_levelProgress, progress.Progress, animated);
        }

        /// <summary>
        /// Shows one of the two layouts and hides the other, then keeps the container sizer in step
        /// so that only the visible layout takes space.
        /// </summary>
        public void SetDustMode(bool isDustMode)
        {
            var visibleLayout = isDustMode ? _dustLayout : _energyLayout;
            var hiddenLayout = isDustMode ? _energyLayout : _dustLayout;

            // When either layout is missing, the problem is logged and nothing is changed.
            if (hiddenLayout == null || visibleLayout == null)
            {
                LogService.Error(this, LogType.Ui, "hiddenLayout == null ({0}), visibleLayout == null ({1})", hiddenLayout == null, visibleLayout == null);
                return;
            }
            hiddenLayout.gameObject.SetActive(false);
            visibleLayout.gameObject.SetActive(true);
            // Removes every sizer entry for the hidden layout. Calling this twice with the same
            // mode finds nothing to remove the second time.
            _containerSizer.layoutItems.RemoveAll(item => item.layout == hiddenLayout);
            // The visible layout is inserted at index 1 with size proportion 6 only if it is
            // absent, so repeated calls never add it twice.
            if (!_containerSizer.layoutItems.Exists(item => item.layout == visibleLayout))
            {
                _containerSizer.AddLayoutAtIndex(visibleLayout, new tk2dUILayoutItem { sizeProportion = 6 }, 1);
            }
            // Entering dust mode shows the current dust value at once, with animation.
            if (isDustMode)
            {
                SetDust(App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Dust));
            }
        }

        public void SetDust(int value, bool animated = true)
        {
            // The dust button is optional, so a missing button simply skips the update.
            if (_dustButton != null)
            {
                _dustButton.SetValueTo(value, animated);
            }
        }
        #endregion
    }
}
