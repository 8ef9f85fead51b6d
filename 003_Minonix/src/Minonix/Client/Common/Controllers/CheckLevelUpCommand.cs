/*
 * Applies pending level-up rewards after a game event, then routes the player on according to that
 * event. Execute walks every pending reward and adds stats, deck slots, energy, units, spells,
 * progress, champion slots and currency to the user info. It also reports statistics, tags the
 * last level and clears the pending list. Unless the event is a PVP revenge, a level-up popup is
 * shown and navigation waits until it closes; with no rewards, or on revenge, navigation happens
 * at once. A restart event rechecks the mission's energy cost and either requests more energy or
 * starts the mission again.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Common.Models;
using Minonix.Client.Common.Models.Progress;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.LevelUp;
using Minonix.Client.Gui.Views.Popup.NotEnoughResources;
using Minonix.Client.Gui.Views.Popup.NotEnoughResources.Signals;
using Minonix.Client.Gui.Views.Popup.OutOfResources;
using Minonix.Client.Gui.Views.Popup.StartMission;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Gui.Views.Screens.Pvp;
using Minonix.Client.Notifications.NewsNotification;
using Minonix.Client.Notifications.OneSignalNotification;
using Minonix.Client.Scene;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Scripts.Core.Services;
using strange.extensions.command.impl;
using Motor.Protocol.Messages;
using Minonix.Core.Logger;
using Logger = Minonix.Utils.Logger.LogService;
using LevelInfo = Minonix.Client.Common.Models.Progress.LevelInfo;

namespace Minonix.Client.Common.Controllers
{
    public class CheckLevelUpCommand : Command
    {
        /// <summary>
        /// Selects where OnClosePopup sends the player once the rewards are handled.
        /// </summary>
        [Inject]
        public GameEvent BattleEndEvent { get; set; }

        [Inject]
        public IApp App { get; set; }

        [Inject]
        public SendStatisticEventSignal SendStatisticEventSignal { get; set; }

        [Inject]
        public IViewManager ViewManager { get; set; }

        [Inject]
        public ISettings Settings { get; set; }

        [Inject]
        public NoEnergySignal NotEnoughEnergySignal { get; set; }

        [Inject]
        public IMissionProxy MissionProxy { get; set; }

        [Inject]
        public ILoadMissionCommand LoadMissionCommand { get; set; }

        /// <summary>
        /// Kept so that the close handler can be detached; stays null when no popup was opened.
        /// </summary>
        private AbstractView _popup;

        public override void Execute()
        {
            List<LevelupRewardInfo> levelupRewards = App.UserInfo.LevelupRewards;
            // Null means no level-up happened. The list is read at index 0 and at its last index,
            // so at least one entry is expected.
            if (levelupRewards != null)
            {
                // A level-up statistic is sent here for the first reward's level, and again for
                // every reward inside the loop.
                SendStatisticEventSignal.Dispatch(StatisticsEventType.LevelUp, levelupRewards[0].Level.CurrentLevel);
                UserInfo userInfo = App.UserInfo;
                foreach (LevelupRewardInfo t in levelupRewards)
                {
                    if (t.AdditionalStats != null)
                    {
                        userInfo.StatsInfo.Hp += t.AdditionalStats.HP;
                        userInfo.StatsInfo.Water += t.AdditionalStats.Water;
                        userInfo.StatsInfo.Earth += t.AdditionalStats.Earth;
                        userInfo.StatsInfo.Fire += t.AdditionalStats.Fire;
                        userInfo.StatsInfo.Wind += t.AdditionalStats.Wind;
                    }

                    if (t.SpellsDeckSize != 0)
                    {
                        // Marks each newly opened spell slot as a new card, counting down from the
                        // enlarged size to just above the current one. For example, size 4 plus 2
                        // caches keys for slots 6 and 5. This must run before the size is
                        // increased below.
                        for (int i = userInfo.UserChampions.SpellsDeckSize + t.SpellsDeckSize; i > userInfo.UserChampions.SpellsDeckSize; i--)
                        {
                            NewCardsPublisher.Instance.SaveToCacheNewCard(SubscriberType.SpellsType + "_" + i, SubscriberType.SpellsType);
                        }

                        userInfo.UserChampions.SpellsDeckSize += t.SpellsDeckSize;
                    }

                    if (t.UnitsDeckSize != 0)
                    {
                        // The same slot marking is done for guardian slots, before the units deck
                        // size grows.
                        for (int i = userInfo.UserChampions.UnitsDeckSize + t.UnitsDeckSize; i > userInfo.UserChampions.UnitsDeckSize; i--)
                        {
                            NewCardsPublisher.Instance.SaveToCacheNewCard(SubscriberType.GuardiansType + "_" + i, SubscriberType.GuardiansType);
                        }

                        userInfo.UserChampions.UnitsDeckSize += t.UnitsDeckSize;

                    }

                    SendStatisticEventSignal.Dispatch(StatisticsEventType.LevelUp, t.Level.CurrentLevel);

                    // Max energy grows by the reward's slots, and current energy is then refilled
                    // to the new maximum if it is below it. For example, max 20 plus 2 with energy
                    // 5 gives max 22 and energy 22.
                    App.UserInfo.MaxEnergy.Change(App.UserInfo.MaxEnergy.Value + t.EnergySlots);

                    if (App.UserInfo.Energy.Value < App.UserInfo.MaxEnergy.Value)
                    {
                        App.UserInfo.Energy.Change(App.UserInfo.MaxEnergy.Value);
                    }

                    if (t.Units != null)
                    {
                        userInfo.UpdateUnits(t.Units);
                    }

                    if (t.Spells != null)
                    {
                        userInfo.UpdateSpells(t.Spells);
                    }

                    // Progress is replaced only when both XP and a level are present, so a later
                    // reward overwrites an earlier one.
                    if (t.Xp != 0 && t.Level != null)
                    {
                        userInfo.Progress = new UserProgress(t.Xp, new LevelInfo(t.Level));
                    }

                    if (t.DeckSlotsOpenInfo != null)
                    {
                        userInfo.DeckSlotsOpenInfo = t.DeckSlotsOpenInfo;
                    }

                    if (t.ChampionSlots != null)
                    {
                        userInfo.UserChampions.ChampionsSlot.AddRange(t.ChampionSlots);
                    }

                    // Coins and gems are added for every reward, even when the amounts are zero.
                    userInfo.Wallet.AddCurrency(CurrencyType.Coins, t.Coins);
                    userInfo.Wallet.AddCurrency(CurrencyType.Gems, t.Gems);
                }

                // The notification tag takes the level of the last reward in the list.
                MonoSingleton<OneSignalNotificationManager>.Instance.SendTag(OneSignalTag.LastLevel,
                    levelupRewards[levelupRewards.Count - 1].Level.CurrentLevel.ToString());

                // Revenge skips the popup and goes straight to navigation.
                if (BattleEndEvent != GameEvent.PvpRevenge)
                {
                    _popup = ViewManager.AddView("LevelUpPopup", new LevelUpVo { LevelupRewardInfo = levelupRewards[levelupRewards.Count - 1] });
                    _popup.OnCloseView += OnClosePopup;
                }
                else
                {
                    OnClosePopup(null);
                }
                
                // Clearing the list stops these rewards from being applied again when the command
                // runs later.
                App.UserInfo.LevelupRewards = null;
            }
            else
            {
                OnClosePopup(null);
            }
        }

        /// <summary>
        /// Runs from the popup's close event, or directly with null. It detaches itself and then
        /// picks the next step from BattleEndEvent; events without a case do nothing.
        /// </summary>
        private void OnClosePopup(AbstractView abstractView)
        {
            if (_popup != null)
            {
                _popup.OnCloseView -= OnClosePopup;
            }

            switch (BattleEndEvent)
            {
                case GameEvent.PveBattleEnd:
                    MonoSingleton<SceneLoader>.Instance.LoadScene("Map");
                    break;
                case GameEvent.PvpBattleEnd:
                    // Loads Map with a handler for the PVP screen view attached.
                    MonoSingleton<SceneLoader>.Instance.LoadScene("Map").PushHandler(new OpenScreenHandler<PvpScreenView>());
                    break;
                case GameEvent.SpecialMissionBattleEnd:
                    MonoSingleton<SceneLoader>.Instance.LoadScene("Map");
                    break;
                case GameEvent.ImproveDeck:
                    MonoSingleton<SceneLoader>.Instance.LoadScene("Map").PushHandler(new OpenScreenHandler<DeckBuilderScreenView>());
                    break;
                case GameEvent.PvpRevenge:
                    MonoSingleton<SceneLoader>.Instance.TryRevengePvp();
                    break;
                case GameEvent.RestartMission:
                    RestartLevel();
                    break;
            }
        }

        /// <summary>
        /// Only campaign battles can be restarted; any other battle settings just log a warning.
        /// </summary>
        private void RestartLevel()
        {
            CampaignBattleSettings battleSettings = App.BattleSettings as CampaignBattleSettings;

            if (battleSettings != null)
            {
                // If energy is below the mission's cost, the energy flow is opened instead of
                // restarting.
                if (Settings.CampaignSettings.Missions[battleSettings.CurrentMission.MissionId].EnergyCost > App.UserInfo.Energy.Value)
                {
                    ShowPopup();
                }
                else
                {
                    // Views are closed first. A non-special mission is then started through the
                    // mission proxy, while a special mission returns to Map.
                    ViewManager.CloseAllViews(true);

                    if (battleSettings.CurrentMission.IsSpecial == false)
                    {
                        MissionProxy.MissionStart(battleSettings.CurrentMission.MissionId, OnMissionStartSucceed, OnMissionStartFailed, false);
                    }
                    else
                    {
                        MonoSingleton<SceneLoader>.Instance.LoadScene("Map");
                    }
                }
            }
            else
            {
                Logger.Warning(this, LogType.Debug, "battleSettings null ");
            }
        }

        private void OnMissionStartSucceed()
        {
            // On success, the same mission id is loaded again.
            LoadMissionCommand.Execute(((CampaignBattleSettings)App.BattleSettings).CurrentMission.MissionId, false);
        }

        private void OnMissionStartFailed()
        {
            Logger.Error(this, LogType.Game, "Couldn't restart mission");
        }

        private void ShowPopup()
        {
            // Amount is the shortfall: a cost of 8 with 3 energy asks for 5. After buying, the
            // mission start action is requested.
            NotEnoughEnergySignal.Dispatch(new NotEnoughEnergyData
            {
                OutOfResourcesType = OutOfResourcesType.Energy, 
                Amount = Settings.CampaignSettings.Missions[((CampaignBattleSettings)App.BattleSettings).CurrentMission.MissionId].EnergyCost - App.UserInfo.Energy.Value,
                MissionId = ((CampaignBattleSettings)App.BattleSettings).CurrentMission.MissionId,
                OnBuyCompleteActionType = OnBuyCompleteActionType.StartMission,
            });
        }
    }
}
