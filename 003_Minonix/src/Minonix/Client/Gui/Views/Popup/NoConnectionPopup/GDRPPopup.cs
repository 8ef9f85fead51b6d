/*
 * Runs a consent popup. Initialize puts the popup's hierarchy on the layer given in GDRPPopupVO
 * and logs an error if the VO has another type. Agree reports true through the VO's OnResponse
 * callback, and Learn more opens the privacy policy page through Application.OpenURL. In debug
 * mode, Agree closes the popup instead of responding.
 */
using Minonix.Client.Core;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using strange.extensions.signal.impl;
using Minonix.Client.SmartLocalizationHelpers;
using strange.extensions.injector.api;
using UnityEngine;
using LanguageManager = SmartLocalization.LanguageManager;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Gui.Views.Popup.NoConnectionPopup
{
    public class GDRPPopup : BasePopup
    {
        [SerializeField] private tk2dUIItem _agreeButton;
        [SerializeField] private tk2dUIItem _learnMoreButton; 

        protected override void OnEnable()
        {
            base.OnEnable();
            _agreeButton.OnClick += AgreeButtonClickHandler;
            _learnMoreButton.OnClick += LearnMoreButtonClickHandler;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _learnMoreButton.OnClick -= LearnMoreButtonClickHandler;
            _agreeButton.OnClick -= AgreeButtonClickHandler;
        }

        public override void Initialize()
        {
            base.Initialize();

            var vo = ValueObject as GDRPPopupVO;
            if (vo != null)
            {
                // Uses the VO's layer, which the VO constructor sets to the layer named "UI".
                gameObject.SetLayerRecursively(vo.Layer);
            }
            else
            {
                LogService.Error(this, LogType.Ui, "Incorrect VO");
            }
        }

        private void LearnMoreButtonClickHandler()
        {
            Application.OpenURL("https://braredex.com/en/privacy-and-cookie-policy/");
        }

        private void AgreeButtonClickHandler()
        {
            if (ValueObject.IsDebug)
            {
                Close();
                return;
            }

            // Outside debug mode, agreeing does not close the popup itself; it only reports
            // through OnResponse.
            ResponseHandler(true);
        }

        private void CancelButtonClickHandler()
        {
            if (ValueObject.IsDebug)
            {
                Close();
                return;
            }

            ResponseHandler(false);
        }

        /// <summary>
        /// Does nothing when the VO has another type or no callback is set.
        /// </summary>
        private void ResponseHandler(bool isAccepted)
        {
            var vo = ValueObject as GDRPPopupVO;
            if (vo == null)
            {
                return;
            }
            if (vo.OnResponse != null)
            {
                vo.OnResponse(isAccepted);
            }
        }
    }
}
