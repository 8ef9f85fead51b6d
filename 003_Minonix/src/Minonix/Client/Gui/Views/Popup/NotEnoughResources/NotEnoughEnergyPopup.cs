/*
 * View for the no-energy popup. Initialize takes the data, sets which option buttons are visible
 * and dispatches the amount, so the mediator can reply with the price through SetEnergyForBuy. In
 * debug mode it shows a fixed value of 7 instead. Button clicks become signals for the mediator,
 * except in debug mode, where each button just closes the popup. Close always dispatches
 * ClosePopupSignal before the base close.
 */
using Minonix.Client.Gui.Core.tk2d;
using JetBrains.Annotations;
using SmartLocalization.Editor;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.NotEnoughResources
{
    public class NotEnoughEnergyPopup : BasePopup
    {
        [SerializeField, UsedImplicitly]
        LocalizedText _desc;

        [SerializeField, UsedImplicitly]
        Text _buttonAmountTxt;

        [SerializeField, UsedImplicitly]
        tk2dUIItem _refillButton;

        [SerializeField, UsedImplicitly]
        private DisableableButton _askFriendsButton;

        [SerializeField, UsedImplicitly]
        private DisableableButton _freeEnergyButton;

        internal NotEnoughEnergyData Data { get; private set; }

        internal Signal
            BuyButtonClickSignal = new Signal(),
            AskButtonClickSignal = new Signal(),
            FreeEnergyButtonClickSignal = new Signal(),
            ClosePopupSignal = new Signal();
        internal Signal<int> SelectEnergyForBuySignal = new Signal<int>();

        public override void Initialize()
        {
            base.Initialize();
            // Show reads Data, so it must run after Data is set here.
            Data = ValueObject as NotEnoughEnergyData;
            Show();
        }

        public void SetEnergyForBuy(int countEnergy, int countGems)
        {
            _desc.UpdateValue(LocalizedTextKey.OutOfResourcesEnergyDesc.ToString(), countEnergy);
            _buttonAmountTxt.text = countGems.ToString();
        }

        public void Show()
        {
            _askFriendsButton.SetEnabled(true);
            // Each option button is shown or hidden by its own flag, and ShowNoEnergyPopupCommnad
            // sets those flags to opposite values.
            _askFriendsButton.gameObject.SetActive(Data.IsFriendRequest);

            _freeEnergyButton.SetEnabled(true);
            _freeEnergyButton.gameObject.SetActive(Data.IsVideoAvailable);

            // Debug mode skips the price request, so the mediator is never asked for a price.
            if (!ValueObject.IsDebug)
            {
                SelectEnergyForBuySignal.Dispatch((int)Data.Amount);
            }
            else
            {
                _desc.UpdateValue(LocalizedTextKey.OutOfResourcesEnergyDesc.ToString(), 7);
                _buttonAmountTxt.text = "7";
            }
        }

        public override void Close()
        {
            // Signals first, so the mediator drops its energy-change subscription before the base
            // close runs.
            ClosePopupSignal.Dispatch();
            base.Close();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _refillButton.OnClick += RefillButtonClickHandler;
            _askFriendsButton.UiItem.OnClick += OnAskFriends;
            _freeEnergyButton.UiItem.OnClick += OnFreeEnergy;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _refillButton.OnClick -= RefillButtonClickHandler;
            _askFriendsButton.UiItem.OnClick -= OnAskFriends;
            _freeEnergyButton.UiItem.OnClick -= OnFreeEnergy;
        }

        private void RefillButtonClickHandler()
        {
            // Unsubscribes on the first click, so further refill clicks do nothing until OnEnable
            // subscribes again.
            _refillButton.OnClick -= RefillButtonClickHandler;
            if (ValueObject.IsDebug == true)
            {
                Close();
                return;
            }
            BuyButtonClickSignal.Dispatch();
        }

        private void OnAskFriends()
        {
            if (ValueObject.IsDebug == true)
            {
                Close();
                return;
            }
            AskButtonClickSignal.Dispatch();
        }

        private void OnFreeEnergy()
        {
            if (ValueObject.IsDebug == true)
            {
                Close();
                return;
            }
            FreeEnergyButtonClickSignal.Dispatch();
        }
    }
}
