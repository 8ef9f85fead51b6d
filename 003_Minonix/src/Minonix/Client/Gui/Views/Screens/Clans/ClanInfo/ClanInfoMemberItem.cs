/*
 * Member row for the clan info list. It adds online state to the base row: the online background,
 * a colored status text that shows either an online label or the last-seen value, and a flag
 * sprite chosen by IsUser.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Screens.Clans.ClanInfo
{
    public class ClanInfoMemberItem : ClanMemberItem
    {
        [SerializeField]
        private Color _onlineTextColor;
        
        [SerializeField]
        private Color _defaultTextColor;
        
        [SerializeField]
        private tk2dBaseSprite _flagSprite;
        
        [SerializeField]
        private LocalizedText _memberStatus;
        
        [SerializeField]
        private GameObject _onlineBgGameObject;
        
        public override void Initialize(ClanMemberModel valueObject)
        {
            base.Initialize(valueObject);

            // The online background is optional in the prefab; the status text and flag are not
            // null-checked.
            if (_onlineBgGameObject != null)
            {
                _onlineBgGameObject.SetActive(valueObject.IsOnline);
            }
            
            if (valueObject.IsOnline)
            {
                _memberStatus.TextObject.color = _onlineTextColor;
                _memberStatus.UpdateValue(LocalizedTextKey.ClanMemberInfoTimeOnline);
            }
            else
            {
                _memberStatus.TextObject.color = _defaultTextColor;
                // The WasOnline value is passed as the argument of the localized time description.
                _memberStatus.UpdateValue(LocalizedTextKey.ClanMemberInfoTimeDesc, valueObject.WasOnline);
            }
            
            // The flag uses one of the two sprite ids defined in ClanMemberItem, picked by IsUser.
            _flagSprite.SetSprite(valueObject.IsUser ? GreenSpriteId : RedSpriteId);
        }
    }
}
