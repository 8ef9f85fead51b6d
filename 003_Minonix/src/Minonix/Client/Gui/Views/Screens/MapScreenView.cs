/*
 * Map screen. On load it enables the camera, navigation, HUD and chat, then uses MapInfo and the
 * last campaign battle settings to choose an island to load or to switch to the world map. When
 * the island finishes loading, it queues pending rewards and popups and then dispatches
 * MapSceneStartSignal. While enabled it keeps the special offer button in step with the offer
 * manager. From Start to OnDestroy it registers subscribers with the publisher singletons. The
 * Android back button opens a quit popup and is handled again only after that popup hides.
 */
namespace Minonix.Client.Gui.Views.Screens
{
    using System;

    using Minonix.Client.Battle.Domain;
    using Minonix.Client.Common;
    using Minonix.Client.Common.Models;
    using Minonix.Client.Common.ModelsExt;
    using Minonix.Client.Core;
    using Minonix.Client.Factory;
    using Minonix.Client.Gui.Config;
    using Minonix.Client.Gui.Services;
    using Minonix.Client.Gui.Views.ChestReward;
    using Minonix.Client.Gui.Views.Hud;
    using Minonix.Client.Gui.Views.Popup;
    using Minonix.Client.Gui.Views.Popup.PopupVO;
    using static Minonix.Client.Gui.Views.Screens.Clans.ClansSingnals;
    using Minonix.Client.Gui.Views.Screens.Models;
    using Minonix.Client.Gui.Views.Screens.WorldBoss;
    using Minonix.Client.Gui.Views.WorldBoss.Signals;
    using Minonix.Client.Gui.Widgets;
    using Minonix.Client.Map;
    using Minonix.Client.Network;
    using Minonix.Client.Notifications.NewsNotification;
    using Minonix.Client.Statistics.Events;
    using Minonix.Client.Statistics.Signals;
    using Minonix.Gui.Views.WorldBoss.DefeatBossReward.Signals;

    using Facebook.Unity;

    using JetBrains.Annotations;

    using Motor.Model;
    using Motor.Protocol.Messages;

    using strange.extensions.signal.impl;

    using UnityEngine;

    public class MapScreenView : ScreenBase
    {
        [UsedImplicitly]
        [SerializeField]
        private OrthoCameraController _camera;

        [UsedImplicitly]
        [SerializeField]
        private MapNavigation _mapNavigation;

        [UsedImplicitly]
        [SerializeField]
        private HUDView _hud;

        [UsedImplicitly]
        [SerializeField]
        private ChestView _chestView;

        [UsedImplicitly]
        [SerializeField]
        private SpecialOfferButton _specialOfferButton;

        [UsedImplicitly]
        [SerializeField]
        private tk2dUIItem _islandRewardButton;

        [UsedImplicitly]
        [SerializeField]
        private MailBoxMessagesSubscriber _mailBoxMessagesSubscriber;

        [UsedImplicitly]
        [SerializeField]
        private PvpButtonSubscriber _pvpButtonSubscriber;

        [UsedImplicitly]
        [SerializeField]
        private GameObject _chatButton;

        [UsedImplicitly]
        [SerializeField]
        private WorldBossButton _worldBossButton;

        /// <summary>
        /// Each entry is registered with the new cards publisher in Start and removed in OnDestroy;
        /// the array must not be null or both loops throw.
        /// </summary>
        public AbstractSubscriber[] NewCardsSubscibers;

        private WorldMap _worldMap;

        /// <summary>
        /// Holds the quit popup whose hide event makes the back button active again.
        /// </summary>
        private QuitGamePopup _quitGamePopup;
        
        [UsedImplicitly]
        [Inject]
        public IViewManager ViewManager { get; set; }

        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }

        [UsedImplicitly]
        [Inject]
        public ISettings Settings { get; set; }

        [UsedImplicitly]
        [Inject]
        public SendStatisticEventSignal SendStatisticEventSignal { get; set; }

        [Inject]
        public MapSceneStartSignal MapSceneStartSignal { get; set; }

        [Inject]
        public NewMailSignal NewMailSignal { get; set; }

        [Inject, UsedImplicitly]
        public OpenIslandRewardPopupSignal OpenIslandRewardPopupSignal { get; private set; }

        [Inject, UsedImplicitly]
        public OpenDefeatBossRewardPopupSignal OpenBossRewardPopupSignal { get; private set; }

        [Inject, UsedImplicitly]
        public OpenDefeatClanBossRewardPopupSignal OpenDefeatClanBossRewardPopupSignal { get; private set; }

        [Inject, UsedImplicitly]
        public TakeBossDefeatRewardSignal TakeBossDefeatRewardSignal { get; private set; }

        [Inject, UsedImplicitly]
        public ISocialNetworkModel SocialNetworkModel { get; set; }

        public override void OnLoad(Action onComplete = null)
        {
            base.OnLoad(onComplete);

            _camera.enabled = true;
            _mapNavigation.enabled = true;
            _hud.gameObject.SetActive(true);
            _chatButton.SetActive(true);
            _worldBossButton.Init(App.UserInfo.WorldBossOpened, App.WorldBossInfo);

            #region New island
            // A non-zero NewIslandId means the world map is shown, unless a quest reward is
            // waiting after a campaign battle. In that case the island of the mission just played
            // is shown instead.
            if (MapInfo.NewIslandId != 0)
            {
                // Finished battle
                if (App.UserInfo.QuestReward != null)
                {
                    var battleSettings = App.BattleSettings as CampaignBattleSettings;

                    if (battleSettings != null)
                    {
                        // Show defeated island
                        int lastQuestId = Settings.CampaignSettings.Missions[battleSettings.CurrentMission.MissionId].QuestId;
                        // For a special mission, the island is taken from the quest id in that
                        // quest's special parameters rather than from the mission's own quest.
                        if (battleSettings.CurrentMission.IsSpecial)
                        {
                            lastQuestId = Settings.CampaignSettings.GetQuestById(lastQuestId).SpecialParameters.QuestId;
                        }

                        // The campaign is looked up by quest id, and both ids select the quest
                        // data. The island calls OnLoadIsland once it is built.
                        int campaignId = Settings.CampaignSettings.GetCampaignByQuestId(lastQuestId).Id;
                        QuestData questData = Settings.CampaignSettings.GetQuestData(campaignId, lastQuestId);
                        _mapNavigation.InitIsland(questData, OnLoadIsland);
                        // Returning here skips the world map navigation below.
                        return;
                    }
                }

                // Otherwise show world map
                _worldMap = NavigationService.GetScreen<WorldMap>();
                NavigationService.Navigate(_worldMap);
            }
            #endregion

            else
            {
                // Init new island
                int campaignId = App.UserInfo.CampaignProgress.GetLastOpenCampaignId(false);
                // The default island is the last open campaign and quest.
                int questId = App.UserInfo.CampaignProgress.GetLastOpenQuestId(false);

                var battleSettings = App.BattleSettings as CampaignBattleSettings;

                // When no new mission was opened and the last battle was a campaign battle, the
                // map stays on that mission's island. Example: after replaying an older mission,
                // the player stays on its island instead of jumping to the last open quest.
                if (MapInfo.NewMissionId == 0 && battleSettings != null)
                {
                    questId = Settings.CampaignSettings.Missions[battleSettings.CurrentMission.MissionId].QuestId;
                    if (battleSettings.CurrentMission.IsSpecial)
                    {
                        questId = Settings.CampaignSettings.GetQuestById(questId).SpecialParameters.QuestId;
                    }

                    campaignId = Settings.CampaignSettings.GetCampaignByQuestId(questId).Id;
                }
                QuestData questData = Settings.CampaignSettings.GetQuestData(campaignId, questId);
                _mapNavigation.InitIsland(questData, OnLoadIsland);

                // The statistic uses the quest id chosen above. The world map path sends no
                // statistic and does not touch the chest.
                SendStatisticEventSignal.Dispatch(StatisticsEventType.EnterMap, questId);

                // The chest is set up only after the base tutorial. Otherwise the chest's
                // grandparent object is hidden.
                if (App.UserInfo.BaseTutorialCompleted)
                {
                    _chestView.Init();
                }
                else
                {
                    _chestView.transform.parent.parent.gameObject.SetActive(false); // hide chest
                }
            }
        }

        public override void OnUnload(Action onComplete = null)
        {
            // Reverses what OnLoad enabled, then runs the base unload.
            _camera.enabled = false;
            _mapNavigation.enabled = false;
            _hud.gameObject.SetActive(false);
            _chatButton.SetActive(false);

            base.OnUnload(onComplete);
        }

        public override string GetTitle()
        {
            return "Map".ToUpper();
        }

        /// <summary>
        /// The offer button is set from the current offer at once, then kept updated; OnDisable
        /// removes every subscription added here.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            SetOffer(NetworkManager.Instance.OfferManager.ActiveOffer);
            NetworkManager.Instance.OfferManager.ActiveOfferUpdated += OnActiveOfferUpdated;
            NewMailSignal.AddListener(OnNewMailHandler);
            TakeBossDefeatRewardSignal.AddListener(OnTakeBossDefeatReward);
            _islandRewardButton.OnClick += OnIslandReward;
        }

        protected override void OnDisable()
        {
            // The network manager instance may be null here, so it is checked before the offer
            // event is detached.
            if (NetworkManager.Instance != null)
            {
                NetworkManager.Instance.OfferManager.ActiveOfferUpdated -= OnActiveOfferUpdated;
            }
            NewMailSignal.RemoveListener(OnNewMailHandler);
            TakeBossDefeatRewardSignal.RemoveListener(OnTakeBossDefeatReward);
            _islandRewardButton.OnClick -= OnIslandReward;
            base.OnDisable();
        }

        /// <summary>
        /// Acts only when no views are open. The handler detaches itself so repeated presses open
        /// one popup; OnHideViewComplete attaches it again. If the popup object already exists, its
        /// hide event is hooked directly. Otherwise OnAddView is hooked before AddView, so the
        /// creation is caught.
        /// </summary>
        protected override void EventControllerOnAndroidBackClick(bool flag)
        {
            if (ViewManager.GetCountViews() == 0)
            {
                EventController.OnAndroidBackClick -= EventControllerOnAndroidBackClick;
                _quitGamePopup = (QuitGamePopup)ViewManager.GetView("QuitGamePopup");
                if (_quitGamePopup != null)
                {
                    _quitGamePopup.OnHideViewComplete += OnHideViewComplete;
                }
                else
                {
                    ViewManager.OnAddView += AddViewHandler;
                }

                ViewManager.AddView("QuitGamePopup");
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // Set in Awake so the chest has the camera before OnLoad calls its Init.
            _chestView.CameraController = _camera;
        }

        protected override void Start()
        {
            base.Start();
            // Registration here matches the removals in OnDestroy, covering each new cards
            // subscriber, the mail box subscriber and the PvP button subscriber.
            for (int i = 0; i < NewCardsSubscibers.Length; i++)
            {
                NewCardsPublisher.Instance.AddToClientList(NewCardsSubscibers[i]);
            }

            MailBoxMessagesPublisher.Instance.AddToClientList(_mailBoxMessagesSubscriber);
            PvpEnablePublisher.Instance.AddToClientList(_pvpButtonSubscriber);
        }

        protected override void OnDestroy()
        {
            for (int i = 0; i < NewCardsSubscibers.Length; i++)
            {
                NewCardsPublisher.Instance.DeleteFromClientList(NewCardsSubscibers[i]);    
            }

            MailBoxMessagesPublisher.Instance.DeleteFromClientList(_mailBoxMessagesSubscriber);
            PvpEnablePublisher.Instance.DeleteFromClientList(_pvpButtonSubscriber);
        }

        /// <summary>
        /// Callback passed to InitIsland. It runs only on the island paths of OnLoad, not when the
        /// world map is shown.
        /// </summary>
        private void OnLoadIsland()
        {
            OnLoadFinished();
        }

        /// <summary>
        /// Order: the daily reward (only after the base tutorial), the island reward, world and
        /// clan boss rewards, the new champion popup and the social login popup, then
        /// MapSceneStartSignal.
        /// </summary>
        private void OnLoadFinished()
        {
            if (App.UserInfo.BaseTutorialCompleted)
            {
                ShowDailyReward();
            }

            if (App.UserInfo.QuestReward != null)
            {
                OnIslandReward();
            }

            OnTakeBossDefeatReward();
            OnTakeClanBossDefeatReward();

            if(App.UserInfo.NewUserChampion != null)
            {
                // The champion is built at the player's current level. NewUserChampion is cleared
                // after the popup is queued, so the popup shows only once.
                GameFactory factory = new GameFactory(this.Settings, App);
                var champion = 
                    factory.CreateGameChampion(
                        App.UserInfo.NewUserChampion,
                        null,
                        App.UserInfo.Progress.LevelInfo.Level);
                ViewManager.AddViewToCurrent("ChampionCardDetailsPopup", new ChampionCardDetailsVO
                {
                    CardChampion = champion,
                    IsBattleNow = false,
                    SaveFlagNew = true,
                    ShowDeckBtn = true
                });
                App.UserInfo.NewUserChampion = null;
            }

            // Shown when a social account is linked but its connection reward has not been
            // collected.
            if(App.UserData.SocialLinked && !SocialNetworkModel.RewardForSocialConnectCollected)
            {
                ViewManager.AddView("SocialLoginPopup");
            }

            MapSceneStartSignal.Dispatch();
        }

        private void ShowDailyReward()
        {
            if(App.UserInfo.UserDailyReward != null)
            {
                ViewManager.SetView("DailyRewardPopup");
            }
        }

        /// <summary>
        /// Handles only the first QuitGamePopup creation after a back press and then detaches
        /// itself.
        /// </summary>
        private void AddViewHandler(string viewName, IValueObject vo, ViewLayer layer)
        {
            if (viewName == "QuitGamePopup")
            {
                ViewManager.OnAddView -= AddViewHandler;
                _quitGamePopup = (QuitGamePopup)ViewManager.GetView("QuitGamePopup");
                _quitGamePopup.OnHideViewComplete += OnHideViewComplete;
            }
        }

        /// <summary>
        /// Runs once per popup hide: it detaches itself and turns back button handling on again.
        /// </summary>
        private void OnHideViewComplete(AbstractView view)
        {
            _quitGamePopup.OnHideViewComplete -= OnHideViewComplete;
            EventController.OnAndroidBackClick += EventControllerOnAndroidBackClick;
        }

        private void OnNewMailHandler()
        {
            _mailBoxMessagesSubscriber.SetNew();
        }

        /// <summary>
        /// The offer button's parent is hidden for a null offer, an expired one, or one with no
        /// expiration date; only otherwise is it shown and initialised.
        /// </summary>
        private void SetOffer(ActiveOffer offer)
        {
            if (offer == null || offer.IsExpired())
            {
                _specialOfferButton.transform.parent.gameObject.SetActive(false);
                return;
            }

            if (offer.GetExpirationDateTime() == null)
            {
                _specialOfferButton.transform.parent.gameObject.SetActive(false);
                return;
            }

            _specialOfferButton.transform.parent.gameObject.SetActive(true);
            _specialOfferButton.Init(offer);
        }

        private void OnActiveOfferUpdated(ActiveOffer activeOffer)
        {
            SetOffer(activeOffer);
        }

        /// <summary>
        /// Used both as the island reward button handler and after island load when a quest reward
        /// is pending; it dispatches without any check of its own.
        /// </summary>
        private void OnIslandReward()
        {
            OpenIslandRewardPopupSignal.Dispatch();
        }

        private void OnTakeBossDefeatReward()
        {
            if (App.UserInfo.WorldBossReward != null)
            {
                OpenBossRewardPopupSignal.Dispatch();
            }
        }

        /// <summary>
        /// Dispatches when the clan boss reward collection has any entries.
        /// </summary>
        private void OnTakeClanBossDefeatReward()
        {
            if (App.UserInfo.ClanBossRewardInfo.Count != 0)
            {
                OpenDefeatClanBossRewardPopupSignal.Dispatch();
            }
        }
    }
}
