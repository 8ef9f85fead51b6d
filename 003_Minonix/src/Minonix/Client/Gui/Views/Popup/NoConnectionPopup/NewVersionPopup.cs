/*
 * Prompts the player to update the game, as a required or a recommended update depending on its
 * value object. Initialize sets the title, message, button text and button sprite from one
 * isRequired flag, and hides the close button for required updates. Outside debug mode, both
 * buttons only report the choice through the value object's OnResponse callback and do not close
 * the popup. In debug mode they just close it.
 */
using Minonix.Client.Core;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.NoConnectionPopup
{
    public class NewVersionPopup : BasePopup
    {
        /// <summary>
        /// Sprite ids for the update button: green for required updates, blue for recommended ones.
        /// </summary>
        private const int BlueButtonSpriteId = 16;
        private const int GreenButtonSpriteId = 72;

        private const string RequiredUpdateTitleKey = "NewVersionPopup_Title";
        private const string RequiredUpdateMessageKey = "NewVersionPopup_Text";
        private const string RequiredUpdateButtonTextKey = "NewVersionPopup_UpdateButton_Text";

        private const string RecommendedUpdateTitleKey = "NewVersionRecommendedPopup_Title";
        private const string RecommendedUpdateMessageKey = "NewVersionRecommendedPopup_Text";
        private const string RecommendedUpdateButtonTextKey = "NewVersionRecommendedPopup_UpdateButton_Text";
        
        [SerializeField]
        private SmartLocalization.Editor.LocalizedText _headerText;

        [SerializeField]
        private SmartLocalization.Editor.LocalizedText _messageText;

        [SerializeField]
        private tk2dUIItem _updateButton;

        [SerializeField]
        private tk2dBaseSprite _updateButtonSprite;

        [SerializeField]
        private SmartLocalization.Editor.LocalizedText _updateButtonText;

        protected override void OnEnable()
        {
            base.OnEnable();

            _updateButton.OnClick += UpdateButtonClickHandler;
            _closeButton.OnClick += CancelButtonClickHandler;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            _updateButton.OnClick -= UpdateButtonClickHandler;
            _closeButton.OnClick -= CancelButtonClickHandler;
        }

        public override void Initialize()
        {
            base.Initialize();

            // A missing or wrong-typed value object falls back to the required layout, which has
            // no close button.
            var isRequired = true;
            
            // Parse value object
            var vo = ValueObject as NewVersionPopupVO;

            if (vo != null)
            {
                // Moves the popup and all its children to the layer stored in the value object.
                gameObject.SetLayerRecursively(vo.Layer);

                isRequired = vo.IsRequired;
            }
            else
            {
                LogService.Error(this, Minonix.Core.Logger.LogType.Ui, "Incorrect VO");
            }

            // Show/Hide close button
            _closeButton.gameObject.SetActive(!isRequired);

            // Update text
            _headerText.UpdateValue(isRequired ? RequiredUpdateTitleKey : RecommendedUpdateTitleKey);

            // Each text and the sprite pick the required or the recommended choice from the same
            // flag.
            _messageText.UpdateValue(isRequired ? RequiredUpdateMessageKey : RecommendedUpdateMessageKey);

            _updateButtonSprite.spriteId = isRequired ? GreenButtonSpriteId : BlueButtonSpriteId;

            _updateButtonText.UpdateValue(isRequired ? RequiredUpdateButtonTextKey : RecommendedUpdateButtonTextKey);
        }

        private void UpdateButtonClickHandler()
        {
            // In debug mode no answer is reported, and the popup just closes.
            if (ValueObject.IsDebug)
            {
                Close();
                return;
            }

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
        /// Does nothing when the value object is missing or has no callback.
        /// </summary>
        private void ResponseHandler(bool isAccepted)
        {
            var vo = ValueObject as NewVersionPopupVO;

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
