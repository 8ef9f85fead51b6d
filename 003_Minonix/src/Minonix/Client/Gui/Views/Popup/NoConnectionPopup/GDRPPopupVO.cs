/*
 * Data for the consent popup: whether consent is required, the layer to render on, and an optional
 * callback that receives true when the user agrees.
 */
using System;
using Minonix.Client.Gui.Services;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.NoConnectionPopup
{
    public class GDRPPopupVO : IValueObject
    {
        public Action<bool> OnResponse;

        public GDRPPopupVO (bool isRequired)
        {
            IsRequired = isRequired;
            // The default layer is the one named "UI"; Unity returns -1 here if no such layer
            // exists. Layer can be overwritten after construction.
            Layer = LayerMask.NameToLayer("UI");
        }

        /// <summary>
        /// Set only through the constructor.
        /// </summary>
        public bool IsRequired { get; private set; }

        public int Layer { get; set; }

        public string Name { get; set; }

        public bool IsDebug { get; set; }
    }
}
