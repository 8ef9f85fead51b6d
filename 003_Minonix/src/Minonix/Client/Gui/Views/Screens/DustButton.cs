/*
 * When enabled and clicked, opens the out-of-resources popup for dust, using the amount, gem cost
 * and card id set by its owner. When the popup closes, it calls CallbackAction.
 */
using System;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using JetBrains.Annotations;
using Scripts.Common;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens
{
    public class DustButton : View
    {
        [UsedImplicitlyAttribute]
        [Inject]
        public IViewManager ViewManager { get; set; }

        [UsedImplicitlyAttribute]
        [Inject]
        public IApp App { get; set; }
        
        [SerializeField]
        private GameObject _plus;

        [SerializeField]
        private tk2dUIItem _buttonItem;
        
        /// <summary>
        /// Write-only switch. Removing the handler before adding it keeps it subscribed once,
        /// however often true is set.
        /// </summary>
        internal bool IsEnable
        {
            set
            {
                _buttonItem.enabled = value;
                _plus.SetActive(value);

                if (value)
                {
                    _buttonItem.OnClick -= ButtonItemOnClick;
                    _buttonItem.OnClick += ButtonItemOnClick;
                }
                else
                {
                    _buttonItem.OnClick -= ButtonItemOnClick;
                }
            }
        }

        public Action CallbackAction { get; set; }

        public int NeedDust { get; set; }

        public int DustGemsCost { get; set; }

        public int CardIdForUpgrade { get; set; }

        private void OnDisable()
        {
            // A disabled button holds no click handler.
            _buttonItem.OnClick -= ButtonItemOnClick;
        }

        private void ButtonItemOnClick()
        {
            // The handler unsubscribes itself, so further clicks do nothing until IsEnable is set
            // true again. DustProgressBar does this by passing its Init as CallbackAction.
            _buttonItem.OnClick -= ButtonItemOnClick;

            ViewManager.AddView("OutOfResourcesPopup", new OutOfResourcesVO
            {
                OutOfResourcesType = Popup.OutOfResources.OutOfResourcesType.Dust,
                Amount = NeedDust,
                DustCostInGems = DustGemsCost,
                CallbackAction = OnClose,
                CardIdForUpgrade = CardIdForUpgrade.ToString()
            });
        }

        private void OnClose()
        {
            if (CallbackAction != null)
            {
                CallbackAction();
            }
        }
    }
}
