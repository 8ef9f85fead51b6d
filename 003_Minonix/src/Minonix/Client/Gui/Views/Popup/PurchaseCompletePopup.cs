/*
 * Shows the outcome of a purchase. The value object's Success flag picks between a success
 * animation with success texts and a failure object with failure texts. The popup closes when its
 * one button is clicked.
 */
using Minonix.Client.Gui.Services;
using SmartLocalization.Editor;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup {
	public class PurchaseCompletePopupVo : IValueObject {
		public string Name { get; set; }
		public bool IsDebug { get; set; }

		public bool Success { get; set; }
		public int GemsCount { get; set; }
	}

	public class PurchaseCompletePopup : HeroesPopup<PurchaseCompletePopupVo> {
		[SerializeField] private LocalizedText _title;
		[SerializeField] private LocalizedText _description;
		[SerializeField] private LocalizedText _btnText;
		[SerializeField] private GameObject _onFailGameObject;
		[SerializeField] private tk2dUIItem _popupBtn;
		[SerializeField] private GameObject _purchaseSuccessAnimation;

		protected override void Init() {
			// Both objects are set on every Init, so whatever the previous outcome showed is
			// switched off.
			_purchaseSuccessAnimation.gameObject.SetActive(Data.Success);
			_onFailGameObject.SetActive(!Data.Success);
			if (Data.Success) {
				_title.UpdateValue(
				                   LocalizedTextKey.PurchaseCompletePopupSuccessTitle
				                  );
				// Only the success description takes a format argument, the number of gems bought.
				// For example, a GemsCount of 500 is passed along with the key.
				_description.UpdateValue(
				                         LocalizedTextKey.PurchaseCompletePopupSuccessDesc, Data.GemsCount
				                        );
				_btnText.UpdateValue(
				                     LocalizedTextKey.PurchaseCompletePopupSuccessBtn
				                    );
			} else {
				_title.UpdateValue(
				                   LocalizedTextKey.PurchaseCompletePopupFailTitle
				                  );
				_description.UpdateValue(
				                         LocalizedTextKey.PurchaseCompletePopupFailDesc
				                        );
				_btnText.UpdateValue(
				                     LocalizedTextKey.PurchaseCompletePopupFailBtn
				                    );
			}
		}

		/// <summary>
		/// The click handler is attached while the popup is enabled and detached in OnDisable, so a
		/// disabled popup does not react to the button.
		/// </summary>
		protected override void OnEnable() {
			base.OnEnable();
			_popupBtn.OnClick += PopupBtnOnClick;
		}

		protected override void OnDisable() {
			base.OnDisable();
			_popupBtn.OnClick -= PopupBtnOnClick;
		}

		private void PopupBtnOnClick() {
			// Detaching first makes a second click before disable do nothing, so Close runs once.
			// The later removal in OnDisable is then a no-op.
			_popupBtn.OnClick -= PopupBtnOnClick;
			Close();
		}
	}
}
