/*
 * Mail entry that announces a clan leadership change. Its text depends on the ClanRights in its
 * data, it shows the clan's badge, and its take button reacts to one click. Initialize marks the
 * entry as handled so the mediator's Claim All loop skips it. A click dispatches the entry index,
 * and the mediator answers by marking the message read.
 */
using Minonix.Client.Gui.Views.ClanBadges;
using Motor.Protocol.Messages;
using SmartLocalization;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.MailBox
{
    public class MailBoxNewClanLeader : BaseMailBoxItem
    {
        [SerializeField] private Transform _badgeContainer;
        [SerializeField] private tk2dUIItem _takeBtn;
        [SerializeField] private GameObject _checkerGameObject;
        [SerializeField] private SmartLocalization.Editor.LocalizedText _text;
        
        private BadgeView _badgeView;

        public override void Initialize(MailBoxVo dataVo)
        {
            // Marked as handled before base initialization, so Claim All never claims this notice.
            IsSended = true;
            
            base.Initialize(dataVo);
            
            // Officer rights show the new-leader text and Member rights the co-leader text. Any
            // other value leaves the text unchanged.
            if (dataVo.ClanRights == Motor.Shared.Enums.ClanRights.Officer)
            {
                _text.UpdateValue(LocalizedTextKey.MailBoxNewClanLeader);
            }
            else if (dataVo.ClanRights == Motor.Shared.Enums.ClanRights.Member)
            {
                _text.UpdateValue(LocalizedTextKey.MailBoxNewClanCoLeader);
            }
        }

        public void Init(ClanLogoInfo clanLogoInfo, IBadgeFactory badgeFactory)
        {
            // Falls back to a random badge when there is no logo info or the logo gives no badge.
            var badge = (clanLogoInfo != null) ? clanLogoInfo.GetBadge() ?? badgeFactory.GetRandomBadge() : badgeFactory.GetRandomBadge();

            // The badge view is created and placed only once. Later calls just show the new badge
            // on it.
            if (_badgeView == null)
            {
                _badgeView = badgeFactory.GetBadgeView(badge);
                _badgeView.transform.SetParent(_badgeContainer, false);
                _badgeView.transform.localPosition = Vector3.zero;
                _badgeContainer.localScale =  new Vector3(0.7f, 0.7f, 0.7f);
            }

            _badgeView.Init(badge);
        }

        private void OnEnable()
        {
            _takeBtn.OnClick += OnClickHandler;
        }

        private void OnDisable()
        {
            _takeBtn.OnClick -= OnClickHandler;
        }

        private void OnClickHandler()
        {
            // Unsubscribes and hides the button first, so only one click is dispatched. The
            // checker mark shows it was taken.
            _takeBtn.OnClick -= OnClickHandler;
            _takeBtn.gameObject.SetActive(false);
            _checkerGameObject.SetActive(true);
            if (OnClickItem != null)
            {
                OnClickItem.Dispatch(CurrentIndex);
            }
        }
    }
}
