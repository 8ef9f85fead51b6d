/*
 * Handles the end of a battle. It records the result, closes all views and opens one popup with
 * the reward: ClanBossWinPopup for clan boss battles, and WinBattlePopup or LooseBattlePopup
 * otherwise, each with a content type. A lost campaign battle also sends a FailLevel statistic
 * with the mission index when the app is online.
 */
using Minonix.Client.Battle.Domain;
using Minonix.Client.Common.Controllers;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup;
using Minonix.Client.Gui.Views.Popup.BattleEndPopup;
using Minonix.Client.Gui.Views.Screens.Clans.Popup.BossWin;
using Minonix.Client.Network;
using Minonix.Client.Scene;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using strange.extensions.command.impl;
using UnityEngine;

namespace Minonix.Client.Common.Controllers
{
    public class OnBattleEndCommand : Command
    {
        private BattleEndContentType _battleEndContentType;

        [Inject]
        public BattleReward Reward { get; set; }

        [Inject]
        public IApp App { get; set; }

        [Inject]
        public IViewManager ViewManager { get; set; }

        [Inject]
        public SendStatisticEventSignal SendStatisticEventSignal { get; set; }

        public override void Execute()
        {
            App.UserInfo.LastBattleResult = Reward.IsWon;
            // GetBattleEndContentType reads Reward.IsSpecial as it is at this point, before the
            // campaign check further down assigns it.
            _battleEndContentType = GetBattleEndContentType();

            // All views are closed before any popup is set. The clan boss branch returns right
            // after its popup, skipping the win and loss popups and the statistic.
            ViewManager.CloseAllViews();

            if (Reward.IsClanBoss)
            {
                ViewManager.SetView("ClanBossWinPopup", new ClanBossWinPopupData
                {
                    BattleReward = Reward
                });
                return;
            }

            if (Reward.IsWon)
            {
                var isSpecial = false;
                // IsSpecial can only be true when the battle settings are CampaignBattleSettings;
                // for other settings it is false.
                var campaignBattleSettings = App.BattleSettings as CampaignBattleSettings;
                if (campaignBattleSettings != null)
                {
                    isSpecial = campaignBattleSettings.CurrentMission.IsSpecial;
                }

                Reward.IsSpecial = isSpecial;

                ViewManager.SetView("WinBattlePopup", new BattleEndPopupVo
                {
                    BattleReward = Reward,
                    BattleEndContentType = _battleEndContentType
                });
            }
            else
            {
                if (App.BattleSettings.BattleType == BattleType.Campaign)
                {
                    CampaignBattleSettings campaignBattleSettings = App.BattleSettings as CampaignBattleSettings;

                    // FailLevel is sent only when the battle type is Campaign, the settings are
                    // CampaignBattleSettings and the app mode is Online.
                    if (campaignBattleSettings != null &&
                        App.Mode == AppMode.Online)
                    {
                        SendStatisticEventSignal.Dispatch(StatisticsEventType.FailLevel, App.Settings.CampaignSettings.GetMissionIndex(campaignBattleSettings.CurrentMission.MissionId));
                    }
                }

                ViewManager.SetView("LooseBattlePopup", new BattleEndPopupVo
                {
                    BattleReward = Reward,
                    BattleEndContentType = _battleEndContentType
                });
            }
        }

        /// <summary>
        /// A non-null PvpInfo marks a PvP battle. Wins split into special, PvE and PvP, and losses
        /// into PvE and PvP. Example: a won battle with no PvpInfo and IsSpecial true gives
        /// SpecialBattleWin.
        /// </summary>
        private BattleEndContentType GetBattleEndContentType()
        {
            if (Reward.IsWon)
            {
                if (Reward.PvpInfo == null)
                {
                    if (Reward.IsSpecial)
                    {
                        return BattleEndContentType.SpecialBattleWin;
                    }
                    else
                    {
                        return BattleEndContentType.PveWin;
                    }
                }
                else
                {
                    return BattleEndContentType.PvpWin;
                }
            }
            else
            {
                if (Reward.PvpInfo == null)
                {
                    return BattleEndContentType.PveLoose;
                }
                else
                {
                    return BattleEndContentType.PvpLoose;
                }
            }
        }
    }
}
