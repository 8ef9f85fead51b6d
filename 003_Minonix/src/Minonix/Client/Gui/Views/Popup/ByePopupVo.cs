/*
 * Carries the goodbye reason and the layer that ByePopupView applies to its objects. The layer
 * defaults to Unity's layer named "UI".
 */
using Minonix.Client.Gui.Services;
using Motor.Protocol.Messages;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup
{
    public class ByePopupVo : IValueObject
    {
        public ByePopupVo(Bye.ByeReason? reason)
        {
            // NameToLayer returns -1 when no layer has this name.
            Layer = LayerMask.NameToLayer("UI");
            Reason = reason;
        }

        public string Name { get; set; }

        public bool IsDebug { get; set; }

        public Bye.ByeReason? Reason { get; set; }

        public int Layer { get; set; }
    }
}
