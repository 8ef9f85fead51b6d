/*
 * Sets up the dependency-injection context for the GUI layer with StrangeIoC. It binds interfaces
 * to models, services and proxies, links each view type to the mediator that drives it, and maps
 * signals to the commands they run. It also relays a set of social events between contexts. The
 * constructors build a list of feature binding configs. mapBindings registers every binding of its
 * own and then asks each config, in list order, to add its bindings. Launch creates the IApp
 * singleton before the base launch proceeds, and RegisterNavigationService can be called later to
 * install a fresh navigation service.
 */
using Minonix.Client.Gui.Config.BindingConfigs;
using Minonix.Client.Gui.Services;
using Minonix.Utils.Logger;
using System.Collections.Generic;
using UnityEngine;
using Minonix.Client.Map.LeftBar;

namespace Minonix.Client.Gui.Config
{
    using Minonix.Client.Battle.StoneBoard;
    using Minonix.Client.Common;
    using Minonix.Client.Common.Models;
    using Minonix.Client.Common.Pooling;
    using Minonix.Client.Core;
    using Minonix.Client.Core.Domain;
    using Minonix.Client.Core.Market;
    using Minonix.Client.Core.Store;
    using Minonix.Client.Market;
    using Minonix.Client.Actions.Signals;
    using Minonix.Client.Battle;
    using Minonix.Client.Common.Config;
    using Minonix.Client.Common.Controllers;
    using Minonix.Client.Core.Services;
    using Minonix.Client.Gui.Controllers;
    using Minonix.Client.Gui.Views;
    using Minonix.Client.Gui.Views.ChestReward;
    using Minonix.Client.Gui.Views.ClanBadges;
    using Minonix.Client.Gui.Views.DailyReward;
    using Minonix.Client.Gui.Views.Hud;
    using Minonix.Client.Gui.Views.New;
    using Minonix.Client.Gui.Views.New.DeckBuilder;
    using Minonix.Client.Gui.Views.New.DeckBuilder.Filters;
    using Minonix.Client.Gui.Views.New.DeckBuilder.Filters.Signals;
    using Minonix.Client.Gui.Views.Popup;
    using Minonix.Client.Gui.Views.Popup.AskFriendsPopup;
    using Minonix.Client.Gui.Views.Popup.AskNamePopup;
    using Minonix.Client.Gui.Views.Popup.BattleEndPopup.Loose;
    using Minonix.Client.Gui.Views.Popup.BattleEndPopup.Win;
    using Minonix.Client.Gui.Views.Popup.BuySlot;
    using Minonix.Client.Gui.Views.Popup.CollectRewardPopup;
    using Minonix.Client.Gui.Views.Popup.EnterPromoCodePopup;
    using Minonix.Client.Gui.Views.Popup.Facebook;
    using Minonix.Client.Gui.Views.Popup.InviteFriends;
    using Minonix.Client.Gui.Views.Popup.IslandReward;
    using Minonix.Client.Gui.Views.Popup.MailBox;
    using Minonix.Client.Gui.Views.Popup.NotEnoughResources;
    using Minonix.Client.Gui.Views.Popup.NotEnoughResources.Commands;
    using Minonix.Client.Gui.Views.Popup.NotEnoughResources.Signals;
    using Minonix.Client.Gui.Views.Popup.OutOfResources;
    using Minonix.Client.Gui.Views.Popup.PvpRevenge;
    using Minonix.Client.Gui.Views.Popup.RewardNotification;
    using Minonix.Client.Gui.Views.Popup.SendGiftPopup;
    using Minonix.Client.Gui.Views.Popup.SocialLogin;
    using Minonix.Client.Gui.Views.Popup.SpecialOfferPopup;
    using Minonix.Client.Gui.Views.Popup.StartMission;
    using Minonix.Client.Gui.Views.Screens;
    using Minonix.Client.Gui.Views.Screens.Clans;
    using static Minonix.Client.Gui.Views.Screens.Clans.ClansSingnals;
    using Minonix.Client.Gui.Views.Screens.Pvp;
    using Minonix.Client.Gui.Views.Screens.Pvp.Leaderboard;
    using Minonix.Client.Gui.Views.Screens.SelectChampion;
    using Minonix.Client.Gui.Views.Screens.Settings;
    using Minonix.Client.Network;
    using Minonix.Client.Notifications;
    using Minonix.Client.Notifications.Commands;
    using Minonix.Client.Scripts.Core.Services;
    using Minonix.Client.Gui.Views.New.FindIt.FindInPvp;
    using Minonix.Client.Gui.Views.New.FindIt.FindInPvpChest;
    using Minonix.Client.Gui.Views.New.FindIt.FindInMission;
    using Minonix.Client.Gui.Views.New.FindIt.FindInQuest;
    using UnityEngine;
    using Minonix.Client.Store;
    using Minonix.Client.Store.Commands;
    using Minonix.Client.Statistics;
    using Minonix.Client.Statistics.Commands;
    using Minonix.Client.Statistics.Signals;
    using Minonix.Client.Common.Controllers;
    using Minonix.Client.Notifications;
    using Map;
    using Minonix.Client.Statistics;
    using Statistics.Commands;
    using Statistics.Signals;
    using Gui.Config.BindingConfigs;
    using Minonix.Client.SocialNetwork.Data;
    using Minonix.Client.Scripts.Map.LeftBar;
    using Minonix.Client.Gui.Views.Popup.ConnectNative;

    public class GuiContext : SignalContext
    {
        /// <summary>
        /// Feature-specific binding configs, filled by Initialize and walked at the end of
        /// mapBindings. mapBindings needs this list to be built before it reaches its final loop.
        /// </summary>
        private List<IBindingConfig> _bindingConfigs;

        /// <summary>
        /// Passes the view to the base context and then builds the binding-config list. Both
        /// constructors end the same way, so the list exists however the context is created.
        /// </summary>
        public GuiContext(MonoBehaviour contextView) : base(contextView)
        {
            Initialize();
        }

        /// <summary>
        /// Same as the single-argument constructor, but also forwards autoMapping to the base
        /// context.
        /// </summary>
        public GuiContext(MonoBehaviour view, bool autoMapping) : base(view, autoMapping)
        {
            Initialize();
        }

        /// <summary>
        /// Launches the context, first forcing the IApp singleton to be created.
        /// </summary>
        public override void Launch()
        {
            // The returned instance is discarded; the call only makes the injector build App, and
            // inject its dependencies, before base.Launch runs. Because IApp is bound ToSingleton,
            // every later injection of IApp gets this same object.
            injectionBinder.GetInstance<IApp>();
            base.Launch();
        }

        /// <summary>
        /// Installs a NavigationService as the INavigationService singleton and can be called more
        /// than once.
        /// </summary>
        public void RegisterNavigationService()
        {
            // Dropping any earlier binding first means a repeated call replaces the mapping
            // instead of adding to it. Because the singleton instance lives with the binding, the
            // next injection of INavigationService builds a new NavigationService.
            injectionBinder.Unbind<INavigationService>();
            injectionBinder.Bind<INavigationService>().To<NavigationService>().ToSingleton();
        }

        /// <summary>
        /// Registers all injection, mediation, command and cross-context bindings for the GUI, then
        /// lets each feature config add its own.
        /// </summary>
        protected override void mapBindings()
        {
            // Base bindings are registered first, so everything below is added on top of them.
            base.mapBindings();
            Minonix.Utils.Logger.LogService.Log(this, Minonix.Core.Logger.LogType.Core, "StrangeIOC Binding");

            // Models bound ToSingleton are shared, so every mediator or command that injects one
            // of these interfaces sees the same data.
            injectionBinder.Bind<ILeaderboardModel>().To<LeaderboardModel>().ToSingleton();
            injectionBinder.Bind<IMailBoxModel>().To<MailBoxModel>().ToSingleton();
            injectionBinder.Bind<IClanModel>().To<ClanModel>().ToSingleton();
            
            // The social-network interfaces resolve to the Facebook implementations here, so
            // another network would need these two lines changed.
            injectionBinder.Bind<ISocialNetworkModel>().To<FacebookNetworkModel>().ToSingleton();
            injectionBinder.Bind<ISocialNetworkService>().To<FacebookNetworkService>().ToSingleton();
            // A signal bound with ToSingleton and no command is a shared channel: every class that
            // injects it gets the same instance to dispatch on or listen to.
            injectionBinder.Bind<OnGetSocialFriendsSignal>().ToSingleton();

            // Each mediation binding tells StrangeIoC to create the named mediator and attach it
            // when a view of that type is registered with this context. A view type missing from
            // this list gets no mediator.
            mediationBinder.Bind<TitleView>().To<TitleMediator>();
            mediationBinder.Bind<HUDView>().To<HUDMediator>();
            mediationBinder.Bind<MainMenuBarView>().To<MainMenuMediator>();
            mediationBinder.Bind<ChestView>().To<ChestViewMediator>();
            mediationBinder.Bind<GoBackButtonView>().To<GoBackButtonMediator>();
            mediationBinder.Bind<GoBackButtonTk2dView>().To<GoBackButtonTk2dMediator>();
            mediationBinder.Bind<ObelisksScreenView>().To<ObelisksScreenMediator>();
            mediationBinder.Bind<DailyRewardPopupView>().To<DailyRewardPopupMediator>();
            mediationBinder.Bind<StartMissionPopup>().To<StartMissionPopupMediator>();
            mediationBinder.Bind<NotEnoughResourcesPopup>().To<NotEnoughResourcesPopupMediator>();
            mediationBinder.Bind<OutOfResourcesPopup>().To<OutOfResourcesMediator>();
            mediationBinder.Bind<RewardNotification>().To<RewardNotificationMediator>();
            mediationBinder.Bind<CollectRewardPopup>().To<CollectRewardMediator>();
            mediationBinder.Bind<GuardianCardDetailsPopup>().To<GuardianCardDetailsPopupMediator>();
            mediationBinder.Bind<LockedGuardianCardDetailsPopup>().To<LockedGuardianCardDetailsPopupMediator>();
            mediationBinder.Bind<SpellCardDetailsPopup>().To<SpellCardDetailsPopupMediator>();
            mediationBinder.Bind<LockedSpellCardDetailsPopup>().To<LockedSpellCardDetailsMediator>();
            mediationBinder.Bind<InviteFriendsPopup>().To<InviteFriendsMediator>();
            mediationBinder.Bind<SocialLoginPopup>().To<SocialLoginMediator>();
            mediationBinder.Bind<NotEnoughEnergyPopup>().To<NotEnoughEnergyMediator>();
            mediationBinder.Bind<AskFriendsPopup>().To<AskFriendsMediator>();
            mediationBinder.Bind<MailBoxPopup>().To<MailBoxMediator>();
            mediationBinder.Bind<SendGiftPopup>().To<SendGiftMediator>();
            mediationBinder.Bind<AskRevengePopup>().To<RevengeMediator>();
            mediationBinder.Bind<AskNamePopup>().To<AskNameMediator>();
            mediationBinder.Bind<RateUsPopupView>().To<RateUsPopupMediator>();
            mediationBinder.Bind<BadRatingPopupView>().To<BadRatingPopupMediator>();
            mediationBinder.Bind<SpecialOfferPopupView>().To<SpecialOfferPopupMediator>();
            // The map scene controller type is registered with the mediation binder without a
            // mediator type being named.
            mediationBinder.Bind<global::Scripts.Core.MapSceneController>();
            mediationBinder.Bind<WinBattlePopup>().To<WinBattleMediator>();
            mediationBinder.Bind<LooseBattlePopup>().To<LooseBattleMediator>();
            mediationBinder.Bind<EnterPromoCodePopup>().To<EnterPromoCodeMediator>();
            mediationBinder.Bind<BuySlotPopup>().To<BuySlotPopupMediator>();
            mediationBinder.Bind<SettingsScreenView>().To<SettingsScreenMediator>();
            mediationBinder.Bind<ShopScreenView>().To<ShopScreenMediator>();
            mediationBinder.Bind<DeckBuilderScreenView>().To<DeckBuilderScreenMediator>();
            mediationBinder.Bind<UpgradeEvolveScreenView>().To<UpgradeEvolveScreenMediator>();
            mediationBinder.Bind<EvolveSpellScreenView>().To<EvolveSpellScreenMediator>();
            mediationBinder.Bind<PvpScreenView>().To<PvpScreenMediator>();
            mediationBinder.Bind<PvpLeaderboardScreenView>().To<PvpLeaderboardScreenMediator>();
            mediationBinder.Bind<SelectChampionScreenView>().To<SelectChampionScreenMediator>();
            mediationBinder.Bind<UpgradeEvolveNotificationView>().To<UpgradeEvolveNotificationMediator>();
            mediationBinder.Bind<CardFilterView>().To<CardFilterMediator>();
            mediationBinder.Bind<FacebookOverridePopupView>().To<FacebookOverridePopupMediator>();
            mediationBinder.Bind<FacebookAlertPopupView>().To<FacebookAlertPopupMediator>();
            mediationBinder.Bind<IslandRewardView>().To<IslandRewardMediator>();
            mediationBinder.Bind<LeftBarView>().To<LeftBarMediator>();
            mediationBinder.Bind<ConnectNativeAlertView>().To<ConnectNativeAlertMediator>();
            mediationBinder.Bind<FindInPvpView>().To<FindInPvpMediator>();
            mediationBinder.Bind<FindInPvpChestView>().To<FindInPvpChestMediator>();
            mediationBinder.Bind<FindInMissionView>().To<FindInMissionMediator>();
            mediationBinder.Bind<FindInQuestView>().To<FindInQuestMediator>();
            mediationBinder.Bind<BaseClansScreenView>().To<BaseClansMediator>();

            // Once() removes this binding after its first dispatch, so GuiStartCommand runs on the
            // first StartSignal only.
            commandBinder.Bind<StartSignal>().To<GuiStartCommand>().Once();
            // Each commandBinder line runs a new instance of the command every time its signal is
            // dispatched, with any signal arguments available for injection.
            commandBinder.Bind<MapSceneStartSignal>().To<RateUsCommand>();
            commandBinder.Bind<ByeSignal>().To<OnByeCommand>();
            commandBinder.Bind<UserNotificatedSignal>().To<OnUserNotificatedCommand>();
            commandBinder.Bind<OnAskRevengeSignal>().To<OnAskRevengeCommand>();
            commandBinder.Bind<TutorialCompletedSignal>().To<CalculateTutorialGametimeCommand>();
            commandBinder.Bind<GetSocialFriendsSignal>().To<GetSocialFriendsCommand>();
            commandBinder.Bind<GetMailBoxSignal>().To<GetMailBoxCommand>();
            // OnGetMailBoxSignal has no command of its own and is a shared instance. The mail-box
            // request itself goes through GetMailBoxSignal on the line above.
            injectionBinder.Bind<OnGetMailBoxSignal>().ToSingleton();
            commandBinder.Bind<ShowCardDescriptionSignal>().To<ShowCardDescriptionCommand>();

            // App is the concrete type that Launch forces into existence through IApp.
            injectionBinder.Bind<IApp>().To<App>().ToSingleton();
            injectionBinder.Bind<IStatisticsService>().To<StatisticsService>().ToSingleton();
            injectionBinder.Bind<IBuildData>().To<BuildData>().ToSingleton();
            // The three statistics signals each map to their own command, so events, errors and
            // business events are sent through separate command classes.
            commandBinder.Bind<SendStatisticEventSignal>().To<SendStatisticEventCommand>();
            commandBinder.Bind<SendStatisticErrorSignal>().To<SendStatisticErrorCommand>();
            commandBinder.Bind<SendStatisticBusinessEventSignal>().To<SendStatisticBusinessEventCommand>();

            commandBinder.Bind<NoEnergySignal>().To<ShowNoEnergyPopupCommnad>();
            commandBinder.Bind<ViewedRewardedVideoAdSignal>().To<GiveEnergyForAdsCommand>();

            commandBinder.Bind<ChangeLanguageSignal>().To<ChangeLanguageCommand>();

            //Controllers
            commandBinder.Bind<OnUserInitSignal>().To<OnUserInitCommand>();
            // StartMissionSignal and StartClanBossMissionSignal map to separate commands.
            commandBinder.Bind<StartMissionSignal>().To<StartMissionCommand>();
            commandBinder.Bind<StartClanBossMissionSignal>().To<StartClanBossMissionCommand>();
            // The title request is bound to a command, while TitleResponseSignal below has no
            // command and is only a shared injectable instance.
            commandBinder.Bind<TitleRequestSignal>().To<ReturnTitleCommand>();

            injectionBinder.Bind<TitleResponseSignal>().ToSingleton();

            commandBinder.Bind<GetLeaderboardContentSignal>().To<GetLeaderboardCommand>();
            // UpdateLeaderboardModelSignal is shared, unlike GetLeaderboardContentSignal above,
            // which runs GetLeaderboardCommand.
            injectionBinder.Bind<UpdateLeaderboardModelSignal>().ToSingleton();

            //New mail
            injectionBinder.Bind<NewMailSignal>().ToSingleton();

            // IslandInitializedSignal carries an int to whoever listens on this shared instance.
            injectionBinder.Bind<IslandInitializedSignal>().ToSingleton();

            //Notifications
            injectionBinder.Bind<INotificationManager>().ToValue(NotificationManager.Instance);
            // Pooled() makes StrangeIoC reuse SendNotificationCommand instances from a pool
            // instead of creating a new one on each dispatch, so the command must not keep state
            // between runs.
            commandBinder.Bind<SendNotificationSignal>().To<SendNotificationCommand>().Pooled();

            //Store
            commandBinder.Bind<DesignModelLoadedSignal>().To<InitializePurchaseServiceCommand>();

            //Config
            commandBinder.Bind<OverrideFacebookProgressSignal>().To<OverrideFacebookProgressCommand>();
            commandBinder.Bind<UseAnotherProfileSignal>().To<UseAnotherProfileCommand>();

            //Island reward
            commandBinder.Bind<OpenIslandRewardPopupSignal>().To<OpenIslandRewardPopupCommand>();

            commandBinder.Bind<AddResourcesSignal>().To<OnAddResourcesCommand>();

            commandBinder.Bind<CheckLevelUpSignal>().To<CheckLevelUpCommand>();
            commandBinder.Bind<BattleEndSignal>().To<OnBattleEndCommand>();

            // Interfaces below that carry ToSingleton share one instance across the context.
            injectionBinder.Bind<ISettings>().To<Settings>().ToSingleton();
            injectionBinder.Bind<IHeroesAssetManager>().To<HeroesAssetManager>().ToSingleton();

            injectionBinder.Bind<IDataService>().To<DataService>().ToSingleton();
            injectionBinder.Bind<ITutorialProxy>().To<TutorialProxy>().ToSingleton();
            injectionBinder.Bind<IPurchaseProxy>().To<PurchaseProxy>().ToSingleton();
            injectionBinder.Bind<global::Scripts.Core.Services.IMissionProxy>().To<MissionProxy>().ToSingleton();
            injectionBinder.Bind<IObeliskProxy>().To<ObeliskProxy>().ToSingleton();
            injectionBinder.Bind<ISocialNetworkProxy>().To<SocialNetworkProxy>().ToSingleton();
            injectionBinder.Bind<ISocialConnectService>().To<SocialConnectService>().ToSingleton();
            injectionBinder.Bind<ILeaderboardProxy>().To<LeaderboardProxy>().ToSingleton();
            injectionBinder.Bind<IFeedbackProxy>().To<FeedbackProxy>().ToSingleton();
            injectionBinder.Bind<IMailBoxService>().To<MailBoxService>().ToSingleton();
            // As with notifications, ViewManager.Instance is read once, at binding time.
            injectionBinder.Bind<IViewManager>().ToValue(ViewManager.Instance);
            // These command interfaces have no ToSingleton, so each injection creates a new
            // command object.
            injectionBinder.Bind<IPrepareDeckForFirstTutorialCommand>().To<PrepareDeckForFirstTutorialCommand>();
            injectionBinder.Bind<IPrepareDeckForSecondTutorialCommand>().To<PrepareDeckForSecondTutorialCommand>();
            injectionBinder.Bind<ILoadMissionCommand>().To<LoadMissionCommand>();
            // The stone-board controller, board model, stone model, demolitionist and object pool
            // are also not singletons. Two classes that inject IStoneBoardModel, for example,
            // receive two separate models.
            injectionBinder.Bind<IStoneBoardController>().To<StoneBoardController>();
            injectionBinder.Bind<IStoneBoardModel>().To<StoneBoardModel>();
            injectionBinder.Bind<IStoneModel>().To<StoneModel>();
            injectionBinder.Bind<IStonesDemolitionist>().To<StonesDemolitionist>();
            injectionBinder.Bind<IObjectPool>().To<ObjectPool>();
            // PurchaseService is shared, but IPurchaseController on the next line resolves to a
            // new MobilePurchaseController on each injection.
            injectionBinder.Bind<IPurchaseService>().To<PurchaseService>().ToSingleton();
            injectionBinder.Bind<IPurchaseController>().To<MobilePurchaseController>();
            injectionBinder.Bind<IMarketBuilder>().To<MarketBuilder>();
            // MarketService is one shared instance, while MarketBuilder above is created fresh for
            // each injection.
            injectionBinder.Bind<IMarketService>().To<MarketService>().ToSingleton();

            // CardFilterChangedSignal is shared, so the filter view's mediator and any other
            // listener use one instance.
            injectionBinder.Bind<CardFilterChangedSignal>().ToSingleton();
            injectionBinder.Bind<IServerStatistics>().To<ServerStatistics>().ToSingleton();

            // The publisher is read from the NetworkManager singleton at binding time and bound
            // under the MotorPublisher name. Only injection points that ask for that name receive
            // it; an unnamed INetworkPublisher request does not match this binding.
            injectionBinder.Bind<global::Network.Publisher.INetworkPublisher>().ToValue(Minonix.Client.Core.Singleton.MonoSingleton
                <NetworkManager>.Instance.Publisher).ToName(global::Network.PublisherType.MotorPublisher);

            // ClanService is a singleton, so clan state it holds is shared across the context.
            injectionBinder.Bind<IClanService>().To<ClanService>().ToSingleton();

            // The clan navigation and membership-action signals below are shared instances. A view
            // or command that dispatches one reaches every listener injected with the same type.
            injectionBinder.Bind<OpenClansSignal>().ToSingleton();
            injectionBinder.Bind<OpenClansViewSignal>().ToSingleton();
            injectionBinder.Bind<OpenMyClanInfoViewSignal>().ToSingleton();
            injectionBinder.Bind<OpenClanSettingsViewSignal>().ToSingleton();
            injectionBinder.Bind<OpenBadgeViewSignal>().ToSingleton();
            injectionBinder.Bind<OnLeaveClanSignal>().ToSingleton();
            injectionBinder.Bind<OnDisbandClanSignal>().ToSingleton();
            injectionBinder.Bind<OnKickClanMemberSignal>().ToSingleton();
            injectionBinder.Bind<OnPromoteClanMemberSignal>().ToSingleton();
            injectionBinder.Bind<OnRequestJoinClanSignal>().ToSingleton();

            // The clan-boss open, start and finish signals are shared channels without commands
            // bound here.
            injectionBinder.Bind<OpenClanBossClanSignal>().ToSingleton();
            injectionBinder.Bind<StartClanBossClanSignal>().ToSingleton();
            injectionBinder.Bind<FinishClanBossClanSignal>().ToSingleton();

            // OnFailJoinClanSignal is a shared instance, like the other clan signals.
            injectionBinder.Bind<OnFailJoinClanSignal>().ToSingleton();

            // Unlike the clan signals above, the defeat-reward popup signal runs a command on each
            // dispatch.
            commandBinder.Bind<OpenDefeatClanBossRewardPopupSignal>().To<ShowDefeatClanBossRewardPopupCommand>();

            // BadgeFactory is one shared instance.
            injectionBinder.Bind<IBadgeFactory>().To<BadgeFactory>().ToSingleton();

            // Events bound on the cross-context bridge are relayed between this context and other
            // contexts, so login, logout, requests and user lookups raised elsewhere also reach
            // listeners here.
            crossContextBridge.Bind(SocialEvent.LOGIN);
            crossContextBridge.Bind(SocialEvent.LOGOUT);
            crossContextBridge.Bind(SocialEvent.SEND_REQUEST);
            crossContextBridge.Bind(SocialEvent.GET_USER_AND_FRIENDS);
            crossContextBridge.Bind(SocialEvent.GET_USERS);

            // Runs after every binding above has been registered, so a config can inject types
            // bound in this method. Configs run in the order Initialize added them.
            foreach (IBindingConfig bindingConfig in _bindingConfigs)
            {
                bindingConfig.Bind();
            }
        }

        /// <summary>
        /// Builds the feature configs, giving each this context so it can register bindings when
        /// mapBindings calls Bind.
        /// </summary>
        private void Initialize()
        {
            // Order matters: Bind is called on the artifact, clan, world-boss and chat configs in
            // this sequence.
            _bindingConfigs = new List<IBindingConfig>()
            {
                new global::Gui.Config.BindingConfigs.ArtifactBindingConfig(this),
                new global::Gui.Config.BindingConfigs.ClanBindingConfig(this),
                new WorldBossBindingConfig(this),
                new global::Gui.Config.BindingConfigs.ChatBindingConfig(this)
            };
        }
    }
}
