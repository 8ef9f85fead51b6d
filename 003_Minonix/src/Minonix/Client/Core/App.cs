/*
 * Holds the client's session state as a singleton: build and device data, the player's profile
 * model, the offset to server time, and the current mode and battle settings. The constructor
 * registers the instance and subscribes to network events. Injection then fills the signal and
 * model properties, and PostConstruct builds UserInfo, GameFactory and the device data from them.
 * After login, SyncTime aligns the clock and InitUser copies the server profile into UserInfo,
 * PvP, world boss and clan state, queuing asset bundles on the way. It dispatches OnUserInitSignal
 * last. Later network events apply partial currency and energy updates or are forwarded as
 * signals.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Tutorials;
using Common.Models.Clans;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Common.Models.GameEvents.WorldBoss;
using Minonix.Client.Common.Models.Progress;
using Minonix.Client.Common.Models.Stats;
using Minonix.Client.Core.Domain;
using Minonix.Client.Core.Services.OnlineAction;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Localization.Locale;
using Minonix.Client.Network;
using Minonix.Client.Notifications.OneSignalNotification;
using Minonix.Client.Scene;
using Minonix.Client.Statistics.Signals;
using Minonix.Core.Logger.Handlers;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Model;
using MissionTestResponse = Minonix.Network.Responses.MissionTestResponse;
using PvpInfo = Minonix.Client.Common.Models.PvpInfo;
using LevelInfo = Minonix.Client.Common.Models.Progress.LevelInfo;
using UserStatsInfo = Minonix.Client.Common.Models.Stats.UserStatsInfo;
using BossInfo = Minonix.Client.Common.Models.GameEvents.WorldBoss.BossInfo;
using ActiveBossInfo = Minonix.Client.Common.Models.GameEvents.WorldBoss.ActiveBossInfo;
using Motor.Protocol.Authentication;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;
using strange.extensions.injector.api;
using strange.framework.api;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;
using Random = UnityEngine.Random;

namespace Minonix.Client.Core
{
    public class App : IApp
    {
        #region Fields

        private const string QaFacebookSettingsAppId = "YOUR_QA_FACEBOOK_APP_ID";
        private const string FacebookSettingsAppId = "YOUR_FACEBOOK_APP_ID";
        /// <summary>
        /// PlayerPrefs key that stores LogAvailable as 1 or 0, so the flag survives restarts; the
        /// constructor reads it back.
        /// </summary>
        private const string LogAvailableKey = "LogAvailable";

        private static App _instance;
        private readonly DateTime _startTime;
        private LocaleInfo _deviceLocale;
        /// <summary>
        /// Value of realtimeSinceStartup captured at SyncTime; together with _serverUtcDateTime it
        /// lets UpdateTimeDifference work out the current server time.
        /// </summary>
        private float _savedTime;
        private DateTime _serverUtcDateTime;
        /// <summary>
        /// Offset that CurrentTime adds to local UTC; it stays zero until SyncTime has run.
        /// </summary>
        private TimeSpan _timeDiff;
        private IUserData _userData;
        private bool _logAvailable;
        /// <summary>
        /// Created at most once, the first time LogAvailable becomes true.
        /// </summary>
        private GraylogHandler _graylogHandler;
        #endregion

        #region Constructor

        public App()
        {
            // A second construction throws. Instance is set below, before injection runs, so the
            // instance is reachable while its injected properties are still unset.
            if (Instance != null)
            {
                throw new Exception("Singleton App is allready created!");
            }

            Debug.Log("Create App instance");

            _instance = this;
            _startTime = DateTime.UtcNow;

            _logAvailable = PlayerPrefs.GetInt(LogAvailableKey, 0) == 1;

            // These handlers use injected signals and UserInfo, which are assigned only after
            // construction, by injection and PostConstruct.
            NetworkManager.Instance.UserUpdated += OnUserUpdated;
            NetworkManager.Instance.Bye += OnBye;
            NetworkManager.Instance.PvpRevengeAsked += OnPvpRevengeAsked;
            NetworkManager.Instance.UserNotificated += OnUserNotificatedHandler;
            NetworkManager.Instance.BossSpawned += OnBossSpawned;
        }

        #endregion

        #region Properties

        public static App Instance
        {
            get { return _instance; }
        }

        public string DefaultName
        {
            get { return "Player"; }
        }

        public bool ObbFilesLoaded { get; set; }

        #endregion

        #region injection

        [UsedImplicitly]
        [Inject]
        // ReSharper disable once InconsistentNaming
        public ISettings Settings { get; set; }

        [UsedImplicitly]
        [Inject]
        public SendStatisticEventSignal SendStatisticEventSignal { get; set; }

        [UsedImplicitly]
        [Inject]
        public SendStatisticErrorSignal SendStatisticErrorSignal { get; set; }

        [UsedImplicitly]
        [Inject]
        public IHeroesAssetManager HeroesAssetManager { get; set; }

        [UsedImplicitly]
        [Inject]
        public ISocialNetworkModel SocialNetworkModel { get; set; }

        [UsedImplicitly]
        [Inject]
        public ByeSignal ByeSignal { get; set; }

        [UsedImplicitly]
        [Inject]
        public OnAskRevengeSignal OnAskRevengeSignal { get; set; }

        [UsedImplicitly]
        [Inject]
        public UserNotificatedSignal UserNotificatedSignal { get; set; }

        [UsedImplicitly]
        [Inject]
        public BossSpawnedSignal BossSpawnedSignal { get; private set; }

        [UsedImplicitly]
        [Inject]
        public OnUserInitSignal OnUserInitSignal { get; set; }

        [UsedImplicitly]
        [Inject]
        public IBuildData BuildData { get; private set; }

        [UsedImplicitly]
        [Inject]
        public IMailBoxModel MailBoxModel { get; set; }

        [UsedImplicitly]
        [Inject]
        public IClanModel ClanModel { get; set; }

        #endregion

        #region Properties

        public BuildInfo BuildInfo { get; private set; }

        public AppMode Mode { get; set; }

        public bool IsDebug { get; set; }

        public IUserData UserData
        {
            get { return _userData; }
            set { _userData = value; }
        }

        public bool AllowSceneActivation { get; set; }

        public LocaleInfo DeviceLocale
        {
            // The device locale is read on first access and cached for later calls.
            get { return _deviceLocale ?? (_deviceLocale = LocaleInfo.Get()); }
        }

        public bool IsTutorialMode { get; set; }

        public List<Obelisk> Obelisks { get; set; }
        public UserInfo UserInfo { get; private set; }

        public PvpInfo PvpInfo { get; private set; }

        public WorldBossEventInfo WorldBossInfo { get; private set; }

        public ClanInfo ClanInfo { get; set; }

        /// <summary>
        ///     Current battle settings. For example: PlayerBattleSettings, BossBattleSettings
        /// </summary>
        public BaseBattleSettings BattleSettings { get; set; }

        public MissionTestResponse MissionTestResponse { get; set; }
        public Battle.StoneBoard.IStoneModel[,] StoneBoardSet { get; set; }

        public GameChampion PlayerChampion
        {
            get { return UserInfo.UserChampions.CurrentChampion; }
        }

        public Endpoints Endpoints { get; set; }

        public Vector2 BattleShift { get; set; }

        public DateTime CurrentTime
        {
            // Local UTC shifted by the offset from UpdateTimeDifference, so it approximates the
            // server clock even when the device clock is wrong.
            get { return DateTime.UtcNow + _timeDiff; }
        }

        public DateTime StartTime
        {
            get { return _startTime; }
        }

        public string FacebookAppId
        {
            // Release builds use the release app id and all other builds the QA id.
            get { return BuildData.Release ? FacebookSettingsAppId : QaFacebookSettingsAppId; }
        }

        public LoginSuccess.PvpSession PvpSession { get; set; }

        public Bye.ByeReason? ByeReason { get; set; }

        public bool LogAvailable
        {
            get { return _logAvailable; }
            set
            {
                _logAvailable = value;
                // Stored at once so the constructor restores the choice on the next launch.
                // Enabling needs UserData and BuildInfo, which PostConstruct sets. Setting the
                // flag to false later only changes the stored value and leaves an added Graylog
                // handler registered.
                PlayerPrefs.SetInt(LogAvailableKey, _logAvailable ? 1 : 0);
                // While the server has debug logging on for the player, the log also goes to the environment's Graylog.
                if (_logAvailable && _graylogHandler == null)
                    LogService.AddHandler(_graylogHandler = new GraylogHandler(UserData.DeviceData, MonoSingleton<AppManager>.Instance.Environment, BuildInfo.BundleVersionName));
            }
        }

        public Factory.GameFactory GameFactory { get; set; }

        public int MailBoxCount
        {
            get { return MailBoxModel.MailBoxValuesCount; }
        }

        public bool NeverSleep
        {
            set { Screen.sleepTimeout = value ? SleepTimeout.NeverSleep : Screen.sleepTimeout; }
        }

        #endregion

        #region Lifecycle

        /// <summary>
        /// Runs after the injected properties are set, so Settings and SendStatisticEventSignal are
        /// available when UserInfo and GameFactory are built here.
        /// </summary>
        [PostConstruct]
        public void PostConstruct()
        {
            // Loaded first because the GameAnalytics loop and the device data below read its
            // Platform and BundleVersionName.
            BuildInfo = BuildInfo.Load();

            // Generate new seed for random numbers generator.
            Random.InitState(DateTime.Now.Millisecond);
            UserInfo = new UserInfo(this, Settings, SendStatisticEventSignal);
            GameFactory = new Factory.GameFactory(Settings, this);

            // Go tween defaults: starting a tween on a property that is already animating removes
            // the running one, and tweens ease with ExpoOut unless told otherwise.
            Go.duplicatePropertyRule = GoDuplicatePropertyRuleType.RemoveRunningProperty;
            Go.defaultEaseType = GoEaseType.ExpoOut;
            Go.logLevel = GoLogLevel.Info;

            // Temporary fix for a framerate issue.
            Application.targetFrameRate = 60;

            // update the build for release vs test for GameAnalytics
            for (var idx = 0; idx < GameAnalyticsSDK.GameAnalytics.SettingsGA.Build.Length; ++idx)
                GameAnalyticsSDK.GameAnalytics.SettingsGA.Build[idx] = BuildInfo.BundleVersionName;

            // Starts as Unknown, which Restart treats the same as Online.
            Mode = AppMode.Unknown;
            IsDebug = true;
            // A fresh UserData replaces any value assigned through the UserData property before
            // this point.
            _userData = new UserData();
            _userData.DeviceData.Platform = BuildInfo.Platform;
            _userData.DeviceData.ClientVersion = BuildInfo.BundleVersionName;
            _userData.DeviceData.Locale = DeviceLocale.LanguageCode;
            _userData.DeviceData.DeviceModel = SystemInfo.deviceModel;
            _userData.DeviceData.PlatformVersion = SystemInfo.operatingSystem;
            // Only the whole hours of the offset are used. For example, +5 gives "GMT+5:00", -3
            // gives "GMT-3:00" and 0 gives "GMT0:00".
            int timezoneOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours;
            _userData.DeviceData.Timezone = string.Format("GMT{0}:00", timezoneOffset <= 0 ? timezoneOffset.ToString() : "+" + timezoneOffset);
            
        }

        /// <summary>
        /// Reloads the scene for the current mode: MissionTest returns to Battle, and Online or
        /// Unknown go to Map. Any other mode throws.
        /// </summary>
        public void Restart()
        {
            switch (Mode)
            {
                case AppMode.MissionTest:
                    SceneLoader.Instance.LoadScene("Battle");
                    break;
                case AppMode.Online:
                case AppMode.Unknown:
                    SceneLoader.Instance.LoadScene("Map");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion

        #region Logging

        public void LogToWeb(string message, UnityEngine.LogType type = UnityEngine.LogType.Log, string trace = null)
        {
            // Only web player builds forward the entry, calling the page's logToConsole with the
            // message, the trace and the log type as an int.
            if (Application.isWebPlayer)
            {
                Application.ExternalCall("logToConsole", message , trace, (int)type);
            }
        }

        #endregion

        /// <summary>
        /// Sync Time is called after successful login when we have the server day-time
        /// </summary>
        /// <param name="serverUtcDateTime"></param>
        public void SyncTime(DateTime serverUtcDateTime)
        {
            // Called after login. Storing the local timer together with the server time lets the
            // offset be recomputed later without asking the server again.
            _savedTime = Time.realtimeSinceStartup;
            _serverUtcDateTime = serverUtcDateTime;
            UpdateTimeDifference();
        }

        /// <summary>
        /// The app is running in background that's why we need so update the time diff so we can display the next right time.
        /// </summary>
        public void UpdateTimeDifference()
        {
            // For example, SyncTime stored 12:00:00 at 100.0 s and the timer now reads 130.4 s.
            // CeilToInt(30.4) gives 31, so the server time is 12:00:31. If local UtcNow is
            // 11:59:50, _timeDiff becomes +41 s, and CurrentTime adds that offset.
            var dateTime = _serverUtcDateTime + new TimeSpan(0, 0, Mathf.CeilToInt(Time.realtimeSinceStartup - _savedTime));
            _timeDiff = dateTime - DateTime.UtcNow;
        }

        /// <summary>
        /// Queues bundles for the current champion's deck: "si_" for each spell, and "ui_" and
        /// "ua_" for each unit. Ids missing from UserInfo.Spells or Units are skipped, so InitUser
        /// must have filled those collections first.
        /// </summary>
        public void LoadUserCards()
        {
            List<ObjectId> spelldIds = PlayerChampion.UserChampion.Deck.Spells;

            for (int i = 0; i < spelldIds.Count; i++)
            {
                ObjectId spellId = spelldIds[i];
                if (UserInfo.Spells.ContainsKey(spellId))
                {
                    HeroesAssetManager.AddAssetForLoading("si_" + UserInfo.Spells[spellId].FullIdentifier);
                }
            }

            List<ObjectId> unitIds = PlayerChampion.UserChampion.Deck.Units;

            for (int i = 0; i < unitIds.Count; i++)
            {
                ObjectId unitId = unitIds[i];

                if (UserInfo.Units.ContainsKey(unitId))
                {
                    HeroesAssetManager.AddAssetForLoading("ui_" + UserInfo.Units[unitId].FullIdentifier);
                    HeroesAssetManager.AddAssetForLoading("ua_" + UserInfo.Units[unitId].FullIdentifier);
                }
            }
        }

        public void InitUser(InitUserProfileSuccess message)
        {
            var serverProfile = message.Profile;
            // Obelisks are taken from the message as given, with no copy or null check.
            Obelisks = message.Obelisks;

            UserInfo.Wallet.SetCurrency(CurrencyType.Dust, serverProfile.Dust);
            UserInfo.Wallet.SetCurrency(CurrencyType.Coins, serverProfile.Coins);
            UserInfo.Wallet.SetCurrency(CurrencyType.Gems, serverProfile.Gems);

            // A null name from the server becomes an empty string.
            UserInfo.Name.Change(string.IsNullOrEmpty(serverProfile.Name) ? string.Empty : serverProfile.Name);

            UserInfo.Energy.Change(serverProfile.Energy);
            UserInfo.MaxEnergy.Change(serverProfile.MaxEnergy);
            // The refiller receives the time already spent on the current energy point, so the
            // recharge continues from the server's value and does not restart.
            EnergyRefiller.Instance.Init(UserInfo.Energy, UserInfo.MaxEnergy, Settings.GameSettings,
                (float)serverProfile.OneEnergyRechargeElapsedTime);

            UserInfo.UserChampions.InitDeckSize(serverProfile.SpellsDeckSize, serverProfile.UnitsDeckSize);

            UserInfo.Progress = new UserProgress(serverProfile.Xp, new LevelInfo(serverProfile.Level));
            //NOTE: sending info to push notification manager
            OneSignalNotificationManager.Instance.SendTag(OneSignalTag.LastLevel, serverProfile.Level.CurrentLevel.ToString());

            UserInfo.StatsInfo = new UserStatsInfo(serverProfile.Stats);

            UserInfo.FeedbackReceived = serverProfile.FeedbackReceived;
            UserInfo.TimeSpentInGame = serverProfile.TimeSpentInGame;

            NetworkManager.Instance.OfferManager.SetActiveOffers(serverProfile.ActiveOffers);

            // Queues the promo bundle chosen by the offer manager's alternative asset, so
            // SetActiveOffers must run first.
            HeroesAssetManager.AddAssetForLoading(Statics.PromoType.GetPromoType(NetworkManager.Instance.OfferManager.OfferAlternativeAsset));

            // Cleared before refilling so that a repeated InitUser does not keep tutorials from an
            // earlier profile.
            UserInfo.CompletedTutorials.Clear();

            SocialNetworkModel.RewardForSocialConnectCollected = serverProfile.FbConnectRewardCollected;
            SocialNetworkModel.RewardForInviteFriendsCollected = serverProfile.FbFriendsRewardCollected;

            if (!string.IsNullOrEmpty(serverProfile.TutorialProgress))
            {
                // TutorialProgress is a comma-separated list of ids. For example, "3,,abc" yields
                // "3" and "abc", because the empty entry is dropped. "abc" fails TryParse and is
                // logged and skipped, and 3 is added only if TutorialGroup defines that value.
                foreach (string tutorialIdStr in serverProfile.TutorialProgress.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int tutorialId;
                    if (!int.TryParse(tutorialIdStr, out tutorialId))
                    {
                        LogService.Warning(this, LogType.Loading, "Saved tutorial ID is not integer value");
                        continue;
                    }

                    if (!Enum.IsDefined(typeof(TutorialGroup), tutorialId))
                    {
                        LogService.Warning(this, LogType.Loading, "Tutorial with ID {0} is not defined.", tutorialId);
                        continue;
                    }

                    UserInfo.CompletedTutorials.Add((TutorialGroup)tutorialId);
                }
            }

            HeroesAssetManager.AddExistingAssetsForLoading();
            HeroesAssetManager.AddAssetForLoading("tutorial");
            HeroesAssetManager.AddAssetForLoading("BossFight");
            HeroesAssetManager.AddAssetForLoading("ClanBadges");
           
            HeroesAssetManager.AddAssetForLoading("ea_resurrection");
            HeroesAssetManager.AddAssetForLoading("defaultresources");
            HeroesAssetManager.AddAssetForLoading("ui");
            HeroesAssetManager.AddAssetForLoading("common");
            HeroesAssetManager.AddAssetForLoading("audio");

            // Queues the default effect animation bundle, prefixed "ea_", for every
            // SkillTriggerType value.
            foreach (SkillTriggerType effectType in Enum.GetValues(typeof (SkillTriggerType)))
            {
                HeroesAssetManager.AddAssetForLoading("ea_" + Battle.Effects.EffectAnimationConstance.GetDefaulAnimation(effectType));
            }

            UserInfo.CampaignProgress.Initialize(serverProfile.CurrentMissions, serverProfile.CompletedMissions, serverProfile.SpecialQuests);
            // This loop only logs opened campaigns that have an empty Identifier; it queues no
            // bundles, and ids with no campaign are skipped.
            foreach (var openNumber in UserInfo.CampaignProgress.OpenedCampaigns)
            {
                Campaign campaign = Settings.CampaignSettings.GetCampaignById(openNumber);
                if (campaign == null)
                    continue;

                if (string.IsNullOrEmpty(campaign.Identifier))
                    LogService.Warning(this, LogType.Loading, "Campaign Identifier is null or empty {{Id: {0}, Identifier: '{1}'}}", campaign.Id, campaign.Identifier);
            }
            
            HeroesAssetManager.AddAssetForLoading("worldmap");
            // The last open campaign bundle is queued only when its id resolves to a campaign.
            Campaign lastOpenCampaign = Settings.CampaignSettings.GetCampaignById(UserInfo.CampaignProgress.GetLastOpenCampaignId(false));
            if (lastOpenCampaign != null)
                HeroesAssetManager.AddAssetForLoading("campaign_" + lastOpenCampaign.Identifier);

            //User Spells
            UserInfo.Spells.Clear();
            if (serverProfile.Spells != null)
            {
                foreach (UserSpell spell in serverProfile.Spells)
                {
                    GameSpell gameSpell = GameFactory.CreateGameSpell(spell);
                    if(gameSpell == null)
                        continue;

                    UserInfo.Spells.Add(gameSpell.Id, gameSpell);
                    HeroesAssetManager.AddAssetForLoading("si_" + gameSpell.FullIdentifier);
                }
            }
            else
            {
                LogService.Log(this, LogType.Loading, "Profile spells is null");
            }

            //User Units
            UserInfo.Units.Clear();
            if (serverProfile.Units != null)
            {
                foreach (UserUnit unit in serverProfile.Units)
                {
                    GameUnit gameUnit = GameFactory.CreateGameUnit(unit);
                    if (gameUnit == null)
                        continue;

                    UserInfo.Units.Add(gameUnit.Id, gameUnit);
                    // Unit icons are named from Identifier and EvolveIndex here, for example
                    // "ui_knight-2", while LoadUserCards uses FullIdentifier.
                    HeroesAssetManager.AddAssetForLoading("ui_" + gameUnit.Identifier + "-" + gameUnit.EvolveIndex);
                }

            }
            else
            {
                LogService.Log(this, LogType.Loading, "Profile units is null");
            }

            //UserChampions
            UserInfo.UserChampions.Init(UserInfo.StatsInfo, serverProfile.Champions, serverProfile.ChampionSlots, serverProfile.BoughtChampionSlots);
            HeroesAssetManager.AddAssetForLoading("ci_" + UserInfo.UserChampions.CurrentChampion.Identifier);
            HeroesAssetManager.AddAssetForLoading("ca_" + UserInfo.UserChampions.CurrentChampion.Identifier);

            UserInfo.Artifacts.Clear();
            if (serverProfile.Artifacts != null)
            {
                // All artifacts are added to UserInfo first. The loop below only queues bundles
                // and logs an error for ids missing from Settings.BaseArtifacts; such artifacts
                // stay in UserInfo.
                UserInfo.AddArtifacts(serverProfile.Artifacts);

                foreach (var artifact in serverProfile.Artifacts)
                {
                    Artifact artifactData;
                    if (Settings.BaseArtifacts.TryGetValue(artifact.Key, out artifactData))
                        HeroesAssetManager.AddAssetForLoading(artifactData.Identifier);
                    else
                        LogService.Error(this, LogType.Loading, "No artifact with id " + artifact.Key);
                }
            }
            else
            {
                LogService.Log(this, LogType.Loading, "Profile artifacts is null");
            }

            // Missing fragment maps become empty dictionaries, so later lookups need no null
            // checks.
            UserInfo.ArtifactFragments = serverProfile.ArtifactFragments ?? new Dictionary<int, int>();
            UserInfo.ChampionFragments = serverProfile.ChampionFragments ?? new Dictionary<int, int>();
            UserInfo.SpellFragments = serverProfile.SpellFragments ?? new Dictionary<int, int>();
            UserInfo.UnitFragments = serverProfile.UnitFragments ?? new Dictionary<int, int>();

            UserInfo.DeckSlotsOpenInfo = serverProfile.DeckSlotsOpenInfo;

            // Without a daily reward in the message, the previous UserDailyReward is kept.
            if (message.DailyReward != null)
            {
                UserInfo.UserDailyReward = message.DailyReward;
            }

            UserInfo.CurrentChest = serverProfile.Chest != null ? new HeroesChest(serverProfile.Chest) : null;
            // A daily reward chest in the message replaces the profile's chest.
            if (message.DailyRewardChest != null)
                UserInfo.CurrentChest = new HeroesChest(message.DailyRewardChest, true);

            PvpInfo = new PvpInfo(Settings, serverProfile.Pvp);

            WorldBossInfo = new WorldBossEventInfo(Settings.BossSettings)
            {
                BossInfo = new BossInfo(serverProfile.Boss),
                ActiveBossInfo = new ActiveBossInfo(message.ActiveBoss)
            };

            // When the boss recorded in the profile differs from the active boss, listeners are
            // told a new boss has spawned.
            if (!serverProfile.Boss.BossId.Equals(message.ActiveBoss.Id))
                BossSpawnedSignal.Dispatch(message.ActiveBoss);

            // Relies on CurrentTime, which reflects server time only after SyncTime has run.
            WorldBossInfo.BossInfo.UpdateUsedArmy(CurrentTime, WorldBossInfo.BossSettings.TroopsRefreshDayOffset);

            UserInfo.TutorialComplete = serverProfile.TutorialCompleted;

            // Reset first so a profile without a clan, or with an empty clan id, clears any
            // ClanInfo left from before.
            ClanInfo = null;
            if (serverProfile.Clan != null && serverProfile.Clan.ClanId != ObjectId.Empty)
            {
                ClanInfo = new ClanInfo(Settings.ClanSettings.MaxArtifactVotesPerDay) { Id = serverProfile.Clan.ClanId };
            }

            // Dispatched last, so listeners see all of the state set above.
            OnUserInitSignal.Dispatch();
        }

        /// <summary>
        /// Applies a partial update. Each nullable field is written only when the server sent it,
        /// so absent fields keep their current values; MaxEnergy is not touched here.
        /// </summary>
        private void OnUserUpdated(UserUpdateResponse userUpdateResponse)
        {
            if (userUpdateResponse.Dust.HasValue)
            {
                UserInfo.Wallet.SetCurrency(CurrencyType.Dust, userUpdateResponse.Dust.Value);
            }

            if (userUpdateResponse.Coins.HasValue)
                UserInfo.Wallet.SetCurrency(CurrencyType.Coins, userUpdateResponse.Coins.Value);

            if (userUpdateResponse.Energy.HasValue)
                UserInfo.Energy.Change(userUpdateResponse.Energy.Value);

            if (userUpdateResponse.Gems.HasValue)
                UserInfo.Wallet.SetCurrency(CurrencyType.Gems, userUpdateResponse.Gems.Value);
        }

       

        private void OnBye(Bye byeMessage)
        {
            // Forwards the server's bye message unchanged to ByeSignal listeners.
            ByeSignal.Dispatch(byeMessage);
        }

        private void OnPvpRevengeAsked(PvpRevengeAsked pvpRevengeAsked)
        {
            // A missing opponent name is shown as "Opponent".
            OnAskRevengeSignal.Dispatch(pvpRevengeAsked.RevengeRequestTime, pvpRevengeAsked.OpponentName ?? "Opponent");
        }

        //NOTE: when user is notified from admin -- this method will be fired
        private void OnUserNotificatedHandler(UserNotificationResponse response)
        {
            // The check covers an event that arrives while the injected signal is still unset.
            if (UserNotificatedSignal != null)
                UserNotificatedSignal.Dispatch(response);
        }

        private void OnBossSpawned(BossSpawnedResponse response)
        {
            // The same check as for notifications, for a spawn event that arrives before the
            // signal is injected.
            if (BossSpawnedSignal != null)
                BossSpawnedSignal.Dispatch(response.Info);
        }
    }
}
