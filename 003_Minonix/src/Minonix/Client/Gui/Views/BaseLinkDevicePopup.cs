/*
 * Base device-link popup that shows the shared popup background while enabled. Initialize shows
 * the common window and the content container, Close hides both, and the back button hides only
 * the content.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using UnityEngine;

namespace Minonix.Client.Gui.Views
{
	public class BaseLinkDevicePopup : BasePopup
	{
		[SerializeField] protected tk2dUIItem _backButton;
		[SerializeField] protected GameObject _commonPopupWindow;
		[SerializeField] protected GameObject _contentContainer;

		protected override void OnEnable()
		{
			base.OnEnable();

			Popups.Background.SetActive(true);
			_backButton.OnClick += OnBack;
			// Removing the handler before adding it means repeated enables do not stack Close
			// handlers, and OnDisable removes it again.
			_closeButton.OnClick -= Close;
			_closeButton.OnClick += Close;
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			Popups.Background.SetActive(false);
			_backButton.OnClick -= OnBack;
			_closeButton.OnClick -= Close;
		}

		public override void Initialize()
		{
			base.Initialize();
			_commonPopupWindow.SetActive(true);
			_contentContainer.SetActive(true);
		}

		public override void Close()
		{
			base.Close();
			_commonPopupWindow.SetActive(false);
			_contentContainer.SetActive(false);
		}

		/// <summary>
		/// Only the content is hidden, so the common window stays visible; subclasses can override
		/// this to change what back does.
		/// </summary>
		protected virtual void OnBack()
		{
			_contentContainer.SetActive(false);
		}

		/// <summary>
		/// Hides without calling the base or its animation, then reports the hide as complete.
		/// </summary>
		public override void Hide()
		{
			IsActiveNow = false;
			gameObject.SetActive(false);
			InvokeOnHideViewComplete(this);
		}
	}
}
