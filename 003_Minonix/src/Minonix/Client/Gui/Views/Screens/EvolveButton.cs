/*
 * Evolve variant of the upgrade/evolve button. It switches between a max-evolve marker, a
 * level-requirement label and the base button's Show and Hide, and sets the optional light pointer
 * for each state.
 */
using SmartLocalization.Editor;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens
{
    public class EvolveButton : UpgradeEvolveButton
    {
        [SerializeField]
        private GameObject _maxEvolveGameObject;

        protected override void OnDisable()
        {
            base.OnDisable();
            _maxEvolveGameObject.gameObject.SetActive(false);
        }

        public void OnMaxLevel()
        {
            if (LightPointerGameObject != null)
                LightPointerGameObject.gameObject.SetActive(false);

            _maxEvolveGameObject.gameObject.SetActive(false);
            _upgradeEvolveLevelLabel.Hide();
            Show(0, 0);
        }

        /// <summary>
        /// The pointer stays on only when maxLevel is false; the marker is shown and the button is
        /// hidden.
        /// </summary>
        public void OnMaxEvolve(bool maxLevel)
        {
            if (LightPointerGameObject != null)
                LightPointerGameObject.gameObject.SetActive(!maxLevel);

            _maxEvolveGameObject.gameObject.SetActive(true);
            Hide();

        }

        /// <summary>
        /// Hides the button and shows the label with the given text key and required level.
        /// </summary>
        public void OnNotMaxLevel(LocalizedTextKey textKey, int levelNeeded)
        {
            if (LightPointerGameObject != null)
                LightPointerGameObject.gameObject.SetActive(true);

            Hide();
            _upgradeEvolveLevelLabel.Show(textKey, levelNeeded);
        }

    }
}
