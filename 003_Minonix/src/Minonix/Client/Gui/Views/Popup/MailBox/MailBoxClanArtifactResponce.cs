/*
 * Mailbox row with a clan badge and a take button. Pressing the button swaps it for a check mark
 * and reports the row's CurrentIndex through OnClickItem. Rows are pooled, so Initialize resets
 * the button and the check mark each time it gets new data.
 */
using Minonix.Client.Gui.Views.ClanBadges;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.MailBox {
    public class MailBoxClanArtifactResponce : BaseMailBoxItem {

        [SerializeField]
        private Transform _badgeContainer;

        [SerializeField]
        private tk2dUIItem _takeBtn;

        [SerializeField]
        private GameObject _checkerGameObject;

        private BadgeView _badgeView;

        public override void Initialize(MailBoxVo dataVo) {
            IsSended = true;
            _takeBtn.gameObject.SetActive(true);
            _checkerGameObject.SetActive(false);
            // OnEnable may already have subscribed, so the handler is removed before it is added
            // back, keeping a single subscription.
            if (isActiveAndEnabled) {
                _takeBtn.OnClick -= OnClickHandler;
                _takeBtn.OnClick += OnClickHandler;
            }
            base.Initialize(dataVo);
        }

        /// <summary>
        /// Uses the clan's own badge when the logo info yields one, otherwise a random badge. The
        /// badge view is created and scaled to 0.7 only once, then reused with the new badge on
        /// later calls.
        /// </summary>
        public void Init(Motor.Protocol.Messages.ClanLogoInfo clanLogoInfo, IBadgeFactory badgeFactory) {
            var clanBadge = clanLogoInfo != null ? clanLogoInfo.GetBadge() : null;
            var badge = clanBadge ?? badgeFactory.GetRandomBadge();

            if (_badgeView == null) {
                _badgeView = badgeFactory.GetBadgeView(badge);
                _badgeView.transform.SetParent(_badgeContainer, false);
                _badgeView.transform.localPosition = Vector3.zero;
                _badgeContainer.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            }

            _badgeView.Init(badge);
        }

        private void OnEnable() {
            _takeBtn.OnClick += OnClickHandler;
        }

        private void OnDisable() {
            _takeBtn.OnClick -= OnClickHandler;
        }

        private void OnClickHandler() {
            _takeBtn.OnClick -= OnClickHandler;

            _takeBtn.gameObject.SetActive(false);
            _checkerGameObject.SetActive(true);
            if (OnClickItem != null) {
                OnClickItem.Dispatch(CurrentIndex);
            }
        }
    }
}
