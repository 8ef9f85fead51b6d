/*
 * Clan info screen with a tab group that holds the info and request contents. It reloads the info
 * content when a member is kicked or promoted, and it sends a statistics event naming the selected
 * tab when the view is enabled, when a model is applied with no tab selected, and when the tab
 * changes.
 */
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens.Clans.ClanInfo
{
    public class ClanInfoView : SubView
    {
        [SerializeField]
        [UsedImplicitly]
        private tk2dUIToggleButtonGroup _buttonGroup;
        
        [SerializeField]
        [UsedImplicitly]
        private ClanInfoContent _clanInfoContent;
        
        [SerializeField]
        [UsedImplicitly]
        private ClanRequestsContent _clanRequestsContent;
        
        [Inject]
        [UsedImplicitly]
        public ClansSingnals.OnKickClanMemberSignal OnKickClanMemberSignal { get; set; }
        
        [Inject]
        [UsedImplicitly]
        public ClansSingnals.OnPromoteClanMemberSignal OnPromoteClanMemberSignal { get; set; }

        [Inject]
        [UsedImplicitly]
        public SendStatisticEventSignal SendStatisticEventSignal { get; private set; }

        protected override void OnApplyModel()
        {
            base.OnApplyModel();

            // -1 means no tab is selected yet; the first tab is chosen and reported once.
            if (_buttonGroup.SelectedIndex == -1)
            {
                _buttonGroup.SelectedIndex = 0;
                SendStatisticEvent(_buttonGroup.SelectedIndex);
            }
        }
        
        protected override void Start()
        {
            base.Start();
            _buttonGroup.OnChange += ButtonGroupOnChange;
            
            // Listeners are added in Start and removed in OnDestroy, so they live for the lifetime
            // of the object, not just while it is enabled.
            OnKickClanMemberSignal.AddListener(OnKick);
            OnPromoteClanMemberSignal.AddListener(UpdateClanInfo);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            OnKickClanMemberSignal.RemoveListener(OnKick);
            OnPromoteClanMemberSignal.RemoveListener(UpdateClanInfo);
        }

        /// <summary>
        /// The isUser argument is ignored; any kick reloads the clan info.
        /// </summary>
        private void OnKick(bool isUser)
        {
            _clanInfoContent.UpdateClanInfo();
        }
        
        private void UpdateClanInfo()
        {
            _clanInfoContent.UpdateClanInfo();
        }

        private void OnEnable()
        {
            SendStatisticEvent(_buttonGroup.SelectedIndex);
        }

        private void ButtonGroupOnChange(tk2dUIToggleButtonGroup tk2DUiToggleButtonGroup)
        {
            SendStatisticEvent(tk2DUiToggleButtonGroup.SelectedIndex);
        }

        private void SendStatisticEvent(int tabIndex)
        {
            // A negative index, such as -1 before any tab is chosen, sends nothing.
            if (tabIndex < 0)
            {
                return;
            }

            string eventKey = string.Empty;
            // Tab index maps to an event key: 0 is INFO, 1 is REQUEST and 2 is RAIDS. Any other
            // index leaves the key empty, so no event is sent.
            switch (tabIndex)
            {
                case 0:
                    eventKey = "INFO";
                    break;
                case 1:
                    eventKey = "REQUEST";
                    break;
                case 2:
                    eventKey = "RAIDS";
                    break;
            }

            if (!string.IsNullOrEmpty(eventKey) && SendStatisticEventSignal != null)
            {
                SendStatisticEventSignal.Dispatch(StatisticsEventType.ClanOpenInfo, eventKey);
            }
        }
    }
}
