/*
 * One row of the damage list. A null model shows only the empty state and leaves the texts
 * untouched. Otherwise the filled state is shown, the user highlight appears only when IsUser, and
 * the nickname and damage texts are set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Screens.Clans.Popup
{
	public class ClanBossDamageInfoItem : MonoBehaviour
    {
        [SerializeField]
        private Text _nickName;
        [SerializeField]
        private Text _damageText;

        [SerializeField]
        private GameObject _userStateGameObject;
        [SerializeField]
        private GameObject _fullStateGameObject;
        [SerializeField]
        private GameObject _emptyStateGameObject;
     
        public void Init(ClanBossDamageMemberModel model)
        {
            if(model == null)
            {
                _emptyStateGameObject.SetActive(true);
                _fullStateGameObject.SetActive(false);
                _userStateGameObject.SetActive(false);
                return;
            }
            _emptyStateGameObject.SetActive(false);
            _fullStateGameObject.SetActive(true);
            _userStateGameObject.SetActive(model.IsUser);

            _nickName.text = model.NickName;
            _damageText.text = model.Damage.ToString();
        }
    }
}
