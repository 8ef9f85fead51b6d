/*
 * Extends UpgradeEvolveButton with arrow images and a "go to evolve" label for three card states.
 * At max level it is green with arrows and evolve text. Below max level it is blue with the
 * currency icon. At max level and final evolve it shows a label and hides. Arrows are turned off
 * on disable and in confirm mode.
 */
using Minonix.Client.Core;
using SmartLocalization.Editor;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens
{
    public class UpgradeButton : UpgradeEvolveButton
    {
        [SerializeField] private GameObject[] _arrowImgs;
        [SerializeField] protected LocalizedText GoToEvolveText;

        protected override void OnDisable()
        {
            base.OnDisable();
            // Clears the inherited _isHide flag so the button does not start its next use as
            // hidden.
            _isHide = false;
            SetActiveArrow(false);
        }

        public override void MakeConfirmBtn(bool flag)
        {
            base.MakeConfirmBtn(flag);
            SetActiveArrow(false);
        }


        public void CardMaxLevel()
        {
            LabelGameObject.gameObject.SetActive(true);
            // The light pointer appears only once the base tutorial is completed.
            if (Minonix.Client.Core.App.Instance.UserInfo.BaseTutorialCompleted)
            {
                LightPointerGameObject.gameObject.SetActive(true);
            }
            BtnBg.SetSprite(_greenBgId);
            // Blanks the main text only when its text object exists, so the evolve label takes its
            // place.
            if (LocalizedText.TextObject != null)
            {
                LocalizedText.TextObject.text = string.Empty;
            }
            GoToEvolveText.UpdateValue(LocalizedTextKey.EvolveScreenEvolveBtn);
            SetActiveArrow(true);
        }

        public void CardNotMaxLevel()
        {
            LabelGameObject.gameObject.SetActive(false);
            LightPointerGameObject.gameObject.SetActive(false);
            CurrencyImg.gameObject.SetActive(true);
            BtnBg.SetSprite(_blueBgId);
        }

        public void CardMaxLevelAndEvolve()
        {
            LabelGameObject.gameObject.SetActive(true);
            LabelLocalizedText.UpdateValue(LocalizedTextKey.CardMaxLevelAndMaxEvolve);
            Hide();
        }

        private void SetActiveArrow(bool isActive)
        {
            foreach (var item in _arrowImgs)
            {
                item.SetActive(isActive);
            }
        }
    }
}
