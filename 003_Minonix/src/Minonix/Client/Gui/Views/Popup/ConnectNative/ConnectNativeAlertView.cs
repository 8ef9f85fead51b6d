/*
 * Two-button alert popup that turns yes and cancel clicks into YesSignal and CancelSignal for its
 * mediator, which decides what each answer does. ConnectNativeData is its value object and holds
 * only the common name and debug flag.
 */
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Views.Popup.YesNo;
using JetBrains.Annotations;
using UnityEngine;
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.Popup.ConnectNative
{
    public sealed class ConnectNativeAlertView : BasePopup
    {
        [UsedImplicitly, SerializeField]
        private tk2dUIItem _yesButton;

        [UsedImplicitly, SerializeField]
        private tk2dUIItem _cancelButton;

        public Signal YesSignal { get; private set; }
        public Signal CancelSignal { get; private set; }

        protected override void Awake()
        {
            base.Awake();

            // The signals are created in Awake, after base.Awake, and are never replaced, so
            // listeners added to them stay valid for the view's lifetime.
            YesSignal = new Signal();
            CancelSignal = new Signal();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Clicks reach the signals only while the view is enabled; OnDisable unhooks the same
            // two handlers.
            _yesButton.OnClick += OnYes;
            _cancelButton.OnClick += OnCancel;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            _yesButton.OnClick -= OnYes;
            _cancelButton.OnClick -= OnCancel;
        }

        private void OnYes()
        {
            YesSignal.Dispatch();
        }
        private void OnCancel()
        {
            CancelSignal.Dispatch();
        }
    }

	public sealed class ConnectNativeData : IValueObject
	{
        public string Name { get; set; }
        public bool IsDebug { get; set; }
    }
}
