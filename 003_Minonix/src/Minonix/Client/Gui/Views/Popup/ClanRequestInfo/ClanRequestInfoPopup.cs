/*
 * Shows the user's own clan badge, taken from ClanModel.MyClanInfo, inside a popup that accepts
 * any value object.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.ClanBadges;
using JetBrains.Annotations;
using strange.extensions.injector.api;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.ClanRequestInfo
{
    public class ClanRequestInfoPopup : HeroesPopup<IValueObject>
    {
        [Inject]
        public IBadgeFactory BadgeFactory { [UsedImplicitly] get; [UsedImplicitly] set; }

        [Inject]
        public IClanModel ClanModel { [UsedImplicitly] get; [UsedImplicitly] set; }

        [SerializeField]
        private Transform _badgeContainer;
        private BadgeView _badgeView;

        /// <summary>
        /// Destroys the badge from an earlier Init before creating a new one, so repeated
        /// initialisation does not stack badges in the container.
        /// </summary>
        protected override void Init()
        {
            if (_badgeView != null)
            {
                Destroy(_badgeView.gameObject);
            }
            _badgeView = BadgeFactory.GetBadgeView(ClanModel.MyClanInfo.Logo);
            _badgeView.transform.SetParent(_badgeContainer, false);
            _badgeView.transform.localPosition = Vector3.zero;
        }
    }
}
