/*
 * Shows the price of an extra champion slot and reports a buy click through BuySlotSignal. The
 * mediator checks gems and performs the purchase. The click handler is attached in OnEnable and
 * removed in OnDisable, so it is active only while the popup is enabled.
 */
using System;
using Minonix.Client.Gui.Services;
using strange.extensions.signal.impl;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.BuySlot
{
    public class BuySlotPopup : HeroesPopup<BuySlotVo>
    {
        [UnityEngine.SerializeField] private tk2dUIItem _buyButton;
        [UnityEngine.SerializeField] private Text _costText;
    
        /// <summary>
        /// Listened to by BuySlotPopupMediator, which handles the purchase.
        /// </summary>
        internal Signal BuySlotSignal = new Signal();
        
        protected override void Init()
        {
            _costText.text = Data.SlotCost.ToString();
        }
                
        private void BuySlotClickHandler()
        {
            // A debug popup closes without dispatching any purchase.
            if (Data.IsDebug)
            {
                Close();
                return;
            }
            
            BuySlotSignal.Dispatch();
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();
            _buyButton.OnClick += BuySlotClickHandler;
        }

        protected override void OnDisable()
        {
            _buyButton.OnClick -= BuySlotClickHandler;
            base.OnDisable();
        }
    }

    public class BuySlotVo : IValueObject
    {

        /// <summary>
        /// Price in gems. The mediator compares it with the wallet and sends it with the purchase.
        /// </summary>
        public int SlotCost;
        /// <summary>
        /// Invoked by the mediator after a successful purchase, before the popup closes. It may be
        /// null.
        /// </summary>
        public Action CallbackAction;

        public string Name { get; set; }

        public bool IsDebug { get; set; }
    }
}
