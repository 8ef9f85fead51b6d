/*
 * Fills in a locked slot card, showing either an "unlock at level" text or a buy button with its
 * price, or neither of them.
 */
using Minonix.Client.Common.Models;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.SelectChampion
{
    public class NotActiveChampionItemView : MonoBehaviour
    {
        [SerializeField]
        private tk2dUIItem _buySlotBtn;

        [SerializeField]
        private Text _buySlotPrice;

        [SerializeField]
        private SmartLocalization.Editor.LocalizedText _unlockWithLevelText;

        public void Init(int slotCost, int level)
        {
            // A level above zero takes precedence. With a price of 100 and a level of 5, only the
            // level text is shown and the buy button stays hidden.
            if (level > 0)
            {
                _unlockWithLevelText.transform.parent.gameObject.SetActive(true);
                _buySlotBtn.gameObject.SetActive(false);
                _unlockWithLevelText.UpdateValue(LocalizedTextKey.ChampionSlotUnlock, level);
            }
            else
            {
                _unlockWithLevelText.transform.parent.gameObject.SetActive(false);
                // With no level and no positive price, both the level text and the buy button are
                // hidden.
                if (slotCost > 0)
                {
                    _buySlotBtn.gameObject.SetActive(true);
                    _buySlotPrice.text = slotCost.ToString();
                }
                else
                {
                    _buySlotBtn.gameObject.SetActive(false);
                }
            }
        }
    }
}
