/*
 * Fills an information popup from an InfoVO once its appear animation completes. MaxEnergy uses
 * fixed localized keys and shows the energy sprite. CustomText takes the title and description
 * from the VO, uses the "ok" button key and hides the image.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Utils.Logger;
using SmartLocalization.Editor;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup
{
    public class InfoPopup : BasePopup
    {

        [SerializeField] private LocalizedText _title;
        [SerializeField] private LocalizedText _description;
        [SerializeField] private LocalizedText _btnText;
        [SerializeField] private tk2dSprite _image;

        public override void AppearComplete()
        {
            base.AppearComplete();
            // ValueObject must be an InfoVO; otherwise the as-cast yields null and reading Type
            // throws.
            Show((ValueObject as InfoVO).Type);
        }

        public void Show(InfoPopupStatics type)
        {
            // Any other type value leaves every field unchanged.
            switch (type)
            {
                    case InfoPopupStatics.MaxEnergy:
                        _btnText.UpdateValue(LocalizedTextKey.MaxEnergyPopupBtn);
                        _title.UpdateValue(LocalizedTextKey.MaxEnergyPopupTitle);
                        _description.UpdateValue(LocalizedTextKey.MaxEnergyPopupDesc);
                        _image.gameObject.SetActive(true);
                        _image.SetSprite("icon_energy 1");
                        break;
                    case InfoPopupStatics.CustomText:
                        // The custom title and description are set as given, not as localization
                        // keys.
                        _title.SetText(((InfoVO) ValueObject).Title);
                        _description.SetText(((InfoVO)ValueObject).Description);
                        _btnText.UpdateValue("ok");
                        _image.gameObject.SetActive(false);
                        break;
            }
        }

    }
}
