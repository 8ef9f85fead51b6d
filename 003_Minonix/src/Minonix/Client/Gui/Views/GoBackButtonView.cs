/*
 * Raises ButtonClickedSignal whenever the uGUI event system reports a pointer click on this
 * object.
 */
using Scripts.Common;
using strange.extensions.signal.impl;
using UnityEngine.EventSystems;

namespace Minonix.Client.Gui.Views
{
    public class GoBackButtonView : View, IPointerClickHandler
    {
        internal Signal ButtonClickedSignal = new Signal();

        public void OnPointerClick(PointerEventData eventData)
        {
            ButtonClickedSignal.Dispatch();
        }
    }
}
