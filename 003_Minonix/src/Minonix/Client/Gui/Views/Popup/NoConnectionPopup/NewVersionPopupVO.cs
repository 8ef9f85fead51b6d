/*
 * Settings for NewVersionPopup: whether the update is required (fixed at construction), the layer
 * the popup is moved to, and the callback that receives the player's choice.
 */
using Minonix.Client.Gui.Services;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.NoConnectionPopup
{
    public class NewVersionPopupVO : IValueObject
    {
        public NewVersionPopupVO(bool isRequired)
        {
            IsRequired = isRequired;

            // LayerMask.NameToLayer returns -1 when no layer is named "UI". The setter lets
            // callers choose another layer.
            Layer = LayerMask.NameToLayer("UI");
        }

        /// <summary>
        /// Receives true when the update button is pressed and false when the popup is closed. It
        /// may be null.
        /// </summary>
        public System.Action<bool> OnResponse;

        public bool IsRequired { get; private set; }

        public int Layer { get; set; }

        #region IValueObject implementation

        public string Name { get; set; }

        public bool IsDebug { get; set; }

        #endregion
    }
}
