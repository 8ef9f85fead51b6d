/*
 * Turns a tk2dUIItem click into a Signal that a mediator can observe. Awake finds the required
 * tk2dUIItem and subscribes to its OnClick. OnDestroy unsubscribes, and each click dispatches
 * ButtonClickedSignal.
 */
using Minonix.Client.Gui.Views;
using Scripts.Common;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views
{
    /// <summary>
    /// RequireComponent makes sure GetComponent in Awake finds the item.
    /// </summary>
    [RequireComponent(typeof(tk2dUIItem))]
    public class GoBackButtonTk2dView : View
    {
        #region Private members
        private tk2dUIItem _uiItem;
        #endregion

        #region Sinals

        internal Signal ButtonClickedSignal = new Signal();

        #endregion

        #region Overrides

        protected override void Awake()
        {
            base.Awake();
            _uiItem = GetComponent<tk2dUIItem>();
            // The subscription happens in Awake, so clicks are forwarded even while the mediator
            // is not yet registered. The signal simply has no listeners until then.
            _uiItem.OnClick += UiItemOnOnClick;
        }

        protected override void OnDestroy()
        {
            // Matches the subscription made in Awake, so the tk2d item keeps no handler for a
            // destroyed view.
            _uiItem.OnClick -= UiItemOnOnClick;
            base.OnDestroy();
        }
        #endregion

        #region Private Methods

        private void UiItemOnOnClick()
        {
            ButtonClickedSignal.Dispatch();
        }

        #endregion
    }
}
