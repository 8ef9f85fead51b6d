/*
 * Draws one chest slot in a rewards info row: the chest sprite, the minimum damage text and the
 * best mark.
 */
namespace Minonix.Client.Gui.Views.WorldBoss.Popups.BossRewardsInfo
{
    using UnityEngine;
    using UnityEngine.UI;

    public class BossRewardsInfoChest : MonoBehaviour
    {
        [SerializeField]
        private tk2dSprite _chestSprite;

        [SerializeField]
        private Text _damageText;

        [SerializeField]
        private GameObject _bestMark;

        public void Init(string chestId, string damage, bool showBest)
        {
            // The sprite name is "box_" plus the composite chest id. Damage arrives already
            // formatted as text.
            _chestSprite.SetSprite("box_" + chestId);
            _damageText.text = damage;
            _bestMark.SetActive(showBest);
        }
    }
}
