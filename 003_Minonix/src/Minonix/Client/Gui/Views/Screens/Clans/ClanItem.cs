/*
 * Scroll list row for one clan in a clan list. Init shows the title, the member count out of the
 * configured maximum, the rank, a "request sent" label and a badge. The badge view is created on
 * the first Init and re-initialized on later ones.
 */
using Minonix.Client.Core;
using Minonix.Client.Core.Extensions;
using Minonix.Client.Gui.Views.ClanBadges;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using JetBrains.Annotations;
using Motor.Protocol.Statistics;
using Motor.Shared.Enums;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Screens.Clans
{
    public class ClanItem : BaseScrollViewItem
    {
        private const string MembersStatusKey = "clanListItem_membersInfo";
        
        [SerializeField]
        [UsedImplicitly]
        private UnityEngine.UI.Text _name;
        
        [SerializeField]
        [UsedImplicitly]
        private LocalizedText _membersInfo;
        
        [SerializeField]
        [UsedImplicitly]
        private LocalizedText _requestSentLabel;
        
        [SerializeField]
        [UsedImplicitly]
        private UnityEngine.UI.Text _rank;
        
        [SerializeField]
        [UsedImplicitly]
        private Transform _badgeContainer;
        
        private ClanBadges.BadgeView _badgeView;

        public Motor.Protocol.Statistics.ClanInfo ClanInfo { get; private set; }

        public void Init(Motor.Protocol.Statistics.ClanInfo clanInfo, ClanBadges.IBadgeFactory badgeFactory, ClanRequestStatus? requestStatus)
        {
            ClanInfo = clanInfo;
            _name.text = ClanInfo.Title;
            // The localized text gets two arguments: the current member count and
            // ClanSettings.MaxMembersNumber.
            _membersInfo.UpdateValue(MembersStatusKey,ClanInfo.MembersCount, App.Instance.Settings.ClanSettings.MaxMembersNumber);
            // The label shows only for an Active request to a clan whose entry type is ByRequest;
            // a null status hides it.
            var sentRequest = requestStatus.HasValue && requestStatus.Value == ClanRequestStatus.Active && clanInfo.EntryType == ClanEntry.ByRequest;
            _requestSentLabel.gameObject.SetActive(sentRequest);
            _rank.text = ClanInfo.Rank.ToString();
            // When the logo yields no badge, a random badge from the factory is shown instead.
            var badge = ClanInfo.Logo.GetBadge() ?? badgeFactory.GetRandomBadge();
            // The badge view is created once and reused, so calling Init again on the same row
            // only re-initializes it.
            if (_badgeView == null)
            {
                _badgeView = badgeFactory.GetBadgeView(badge);
                _badgeView.transform.SetParent(_badgeContainer, false);
                _badgeView.transform.localPosition = Vector3.zero;
            }
            else
            {
                _badgeView.Init(badge);
            }
        }
    }
}
