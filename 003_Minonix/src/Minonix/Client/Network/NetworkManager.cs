/*
 * Exposes one facade over a socket game session: OpenSession builds a MotorClient, and
 * OnClientCreate binds per-feature proxies and two managers to it. After that, each public request
 * method forwards its arguments and success/failure callbacks to the matching proxy. Incoming
 * traffic is pumped from OnUpdate, and server pushes subscribed on the client are re-raised as
 * this class's C# events. Any send other than a Ping and any receipt other than a Pong toggles the
 * NetworkLoading overlay. Session failures, server Bye messages and explicit CloseSession calls
 * all funnel into OnSessionClosed, which raises SessionClosed and then tears the client down
 * through ResetClient. The authentication proxy and the publisher are created once in OnAwake and
 * outlive individual sessions.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Core.Domain;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network.Proxy;
using Minonix.Client.Network.Proxy.WorldBoss;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Client.Network;
using Motor.Client.Network.Dispatcher;
using Motor.Client.Network.Event;
using Motor.Protocol.Authentication;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;
using Network.Proxy;
using Network.Publisher;
using Newtonsoft.Json;
using System.Net.Sockets;
using Assets.Scripts;
using Assets.Scripts.Network.Proxy;
using AuthenticationProxy = Minonix.Client.Network.Proxy.AuthenticationProxy;
using LoginProxy = Minonix.Client.Network.Proxy.LoginProxy;
using StoreProxy = Minonix.Client.Network.Proxy.StoreProxy;
using Core.Services.Domain;


namespace Minonix.Client.Network
{
    /// <summary>
    /// There is one scene-wide instance through MonoSingleton, and its lifecycle hooks arrive
    /// through the OnAwake, OnUpdate and OnReleaseResource overrides below.
    /// </summary>
    public class NetworkManager : MonoSingleton<NetworkManager>
    {
        #region Events

        /// <summary>
        /// Raised from OnSessionOpened with the client's payload; subscribers are invoked
        /// synchronously in the order they attached.
        /// </summary>
        public event Action<SessionOpenedEvent> SessionOpened;
        /// <summary>
        /// Raised at most once per client: OnSessionClosed fires it only while _client is non-null,
        /// and then clears _client through ResetClient.
        /// </summary>
        public event Action<SessionClosed> SessionClosed;
        /// <summary>
        /// This event and the three below wrap server pushes subscribed in OnClientCreate; their
        /// handlers re-raise the message object unchanged.
        /// </summary>
        public event Action<UserUpdateResponse> UserUpdated;
        public event Action<UserNotificationResponse> UserNotificated;
        public event Action<BossSpawnedResponse> BossSpawned;
        public event Action<Bye> Bye;
        /// <summary>
        /// Forwarded from the battle manager's own event, not from a subscription on the client.
        /// </summary>
        public event Action<PvpRevengeAsked> PvpRevengeAsked;
        /// <summary>
        /// Receives a direction prefix, either "Message sent : " or "Message Received : ", plus the
        /// raw message for each message on a client created through OpenSession.
        /// </summary>
        public event Action<string, IMessage> MessageLogEvent;

        #endregion

        #region Variables

        /// <summary>
        /// Created in OnAwake and never touched by ResetClient, unlike the other proxies, so the
        /// auth calls that take a url work with no session open.
        /// </summary>
        IAuthenticationProxy _authProxy;
        ILoginProxy _loginProxy;
        /// <summary>
        /// This proxy, the rest below and the two managers are bound to one MotorClient in
        /// OnClientCreate; between sessions the proxy fields are null.
        /// </summary>
        IUnitProxy _unitProxy;
        ISpellProxy _spellProxy;
        IMissionProxy _missionProxy;
        IStoreProxy _storeProxy;
        IRewardProxy _rewardProxy;
        ITutorialProxy _tutorialProxy;
        IDeckProxy _deckProxy;
        IObeliskProxy _obeliskProxy;
        IPaymentProxy _paymentProxy;
        ISocialNetworkProxy _socilNetworkProxy;
        IUserProxy _userProxy;
        StatisticsProxy _statisticsProxy;
        IFeedbackProxy _feedbackProxy;
        /// <summary>
        /// _client doubles as the session-exists flag: Ping, OnUpdate, OnClientCreate, ResetClient
        /// and OnSessionClosed all branch on whether it is null.
        /// </summary>
        MotorClient _client;
        IBattleManager _battleManager;
        IOfferManager _offerManager;
        IAdProxy _adsProxy;
        IWorldBossProxy _bossProxy;
        IClanProxy _clanProxy;

        /// <summary>
        /// Resolved once per instance from MessageFactory so the overlay handlers can recognise
        /// keep-alive traffic by comparing message ids.
        /// </summary>
        private readonly int _pingMsgId = MessageFactory.GetMessageId(typeof(Ping));
        private readonly int _pongMsgId = MessageFactory.GetMessageId(typeof(Pong));

        #endregion

        #region Properties

        /// <summary>
        /// ResetClient disposes both managers without clearing their fields. After a close, these
        /// getters return the disposed instances until OpenSession creates new ones; before the
        /// first session they return null.
        /// </summary>
        public IBattleManager BattleManager { get { return _battleManager; } }
        public IOfferManager OfferManager { get { return _offerManager; } }
        /// <summary>
        /// Assigned a MotorPublisher in OnAwake. OnClientCreate casts it back to MotorPublisher, so
        /// assigning any other INetworkPublisher would make that cast throw.
        /// </summary>
        public INetworkPublisher Publisher { get; private set; }


        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Opens the connection before any handler is attached, then hooks the JSON logging
        /// handlers. It then hands the client to OnClientCreate, which tears down any previous
        /// session first.
        /// </summary>
        public void OpenSession(string host, int port, MotorClientConfig config)
        {
            var client = new MotorClient(host, port, config);
            client.Open();

            client.MessageSent += ClientOnMessageSent;
            client.MessageReceived += ClientOnMessageReceived;

            OnClientCreate(client);
        }

        /// <summary>
        /// Endpoint lookup, authentication, connect and override go to the long-lived auth proxy
        /// and can run before OpenSession; results arrive only through the callbacks.
        /// </summary>
        public void GetEndpoints(string url, Action<Endpoints> callback, Action<string> failed)
        {
            _authProxy.GetEndpoints(url, callback, failed);
        }

        public void Authenticate(string url, IUserData userData, Action<AuthenticationResponse> callback, Action<string> failed)
        {
            _authProxy.Auth(url, userData, callback, failed);
        }

        public void Connect(string url, GuestAuthenticationData guestData, AuthenticationData authenticationData, Action<ConnectResponse> callback, Action<string> failed)
        {
            _authProxy.Connect(url, guestData, authenticationData, callback, failed);
        }

        public void Override(string url, GuestAuthenticationData guestData, AuthenticationData authenticationData, Action<ConnectResponse> callback, Action<string> failed)
        {
            _authProxy.Override(url, guestData, authenticationData, callback, failed);
        }

        /// <summary>
        /// From here on, each method only forwards its arguments and callbacks to its feature's
        /// proxy. Those fields are assigned in OnClientCreate, so calling any of these before
        /// OpenSession or after a close dereferences null and throws NullReferenceException.
        /// </summary>
        public void UserInit(Action<InitUserProfileSuccess> succeed, Action<InitUserProfileFail> failed)
        {
            _loginProxy.Init(succeed, failed);
        }

        public void Login(IUserData userData, Action<LoginSuccess> succeed, Action<LoginFail> failed)
        {
            _loginProxy.Login(userData, succeed, failed);
        }

        public void UpgradeUnit(ObjectId unitId, Action<UpgradeUnitSuccess> succeed, Action<UpgradeUnitFail> failed)
        {
            _unitProxy.Upgrade(unitId, succeed, failed);
        }

        public void EvolveUnit(ObjectId unitId, Action<EvolveUnitSuccess> succeed, Action<EvolveUnitFail> failed)
        {
            _unitProxy.Evolve(unitId, succeed, failed);
        }

        /// <summary>
        /// The failure callback here receives only the FailedReason enum rather than a fail message
        /// object, unlike the other unit calls.
        /// </summary>
        public void EvolveTutorialUnit(Action<UnitAddedResult> succeed, Action<EvolveTutorialUnitFail.FailedReason> failed)
        {
            _unitProxy.EvolveTutorialUnit(succeed, failed);
        }

        public void GetNextLevelUnit(ObjectId unitId, Action<GetUnitUpgradeInfoSuccess> succeed, Action<GetUnitUpgradeInfoFail> failed)
        {
            _unitProxy.GetNextLevel(unitId, succeed, failed);
        }

        public void GetNextEvolveUserUnit(ObjectId unitId, Action<GetUnitUpgradeInfoSuccess> succeed, Action<GetUnitUpgradeInfoFail> failed)
        {
            _unitProxy.GetNextEvolve(unitId, succeed, failed);
        }

        public void MissionStart(int championId, int missionId, bool isTutorial, Action<StartMissionSuccess> succeed, Action<StartMissionFail> failed)
        {
            _missionProxy.Start(championId, missionId, isTutorial, succeed, failed);
        }

        public void MissionFinish(MissionModel mission, MissionResult result, Action<FinishMissionSuccess> succeed, Action<FinishMissionFail> failed)
        {
            _missionProxy.Finish(mission, result, succeed, failed);
        }

        public void BuyItem(int itemId, Action<BuyItemSuccess> succeed, Action<BuyItemFail> failed)
        {
            _storeProxy.BuyItem(itemId, succeed, failed);
        }

        public void SelectEnergyForBuy(int energyAmount, Action<GetEnergyCostSuccess> succeed, Action<GetEnergyCostFail> failed)
        {
            _storeProxy.SelectEnergyForBuy(energyAmount, succeed, failed);
        }

        public void BuyEnergy(int energyAmount, Action<BuyEnergySuccess> succeed, Action<BuyEnergyFail> failed)
        {
            _storeProxy.BuyEnergy(energyAmount, succeed, failed);
        }

        public void BuyDust(int dustAmount, Action<BuyDustSuccess> succeed, Action<BuyDustFail> failed)
        {
            _storeProxy.BuyDust(dustAmount, succeed, failed);
        }

        public void BuyArtifact(int cardId, int cardAmount, Action<BuyArtifactSuccess> succeed, Action<BuyArtifactFail> failed)
        {
            _storeProxy.BuyArtifact(cardId, cardAmount, succeed, failed);
        }

        /// <summary>
        /// Forwards package, currency, amount, elapsed time and store receipt unchanged.
        /// RollbackTransactionAttempt below sends the same fields with a PurchaseStatus in place of
        /// the receipt.
        /// </summary>
        public void CompleteTransactionAttempt(int packageId, string currency, double amount, TimeSpan time, string receipt, Action<CompletePurchaseSuccess> succeed, Action<CompletePurchaseFail> failed)
        {
            _paymentProxy.CompleteTransaction(packageId, currency, amount, time, receipt, succeed, failed);
        }

        public void RollbackTransactionAttempt(int packageId, string currency, double amount, TimeSpan time, PurchaseStatus status, Action<RollbackPurchaseSuccess> succeed, Action<RollbackPurchaseFail> failed)
        {
            _paymentProxy.RollbackTransaction(packageId, currency, amount, time, status, succeed, failed);
        }

        public void UpdateTutorialProgress(string data, Action<UpdateTutorialProgressSuccess> succeed, Action<UpdateTutorialProgressFail> failed)
        {
            _tutorialProxy.UpdateProgress(data, succeed, failed);
        }

        public void CompleteTutorial(Action<CompleteTutorialSuccess> succeed, Action<CompleteTutorialFail> failed)
        {
            _tutorialProxy.CompleteTutorial(succeed, failed);
        }

        /// <summary>
        /// The two overloads differ only in the id type, int or ObjectId, and each forwards to the
        /// proxy overload of the same shape.
        /// </summary>
        public void GetObeliskItem(int obeliskId, Action<DrawObeliskSuccess> succeed, Action<DrawObeliskFail> failed)
        {
            _obeliskProxy.GetObeliskItem(obeliskId, succeed, failed);
        }

        public void GetObeliskItem(ObjectId obeliskId, Action<DrawObeliskSuccess> succeed, Action<DrawObeliskFail> failed)
        {
            _obeliskProxy.GetObeliskItem(obeliskId, succeed, failed);
        }

        public void UpdateDeck(UserChampionSlot userChampionSlot, Action<UpdateDeckSuccess> succeed, Action<UpdateDeckFail> failed)
        {
            _deckProxy.Update(userChampionSlot, succeed, failed);
        }

        public void EvolveUserSpell(ObjectId spellId, Action<EvolveSpellSuccess> succeed, Action<EvolveSpellFail> failed)
        {
            _spellProxy.Evolve(spellId, succeed, failed);
        }

        public void GetCostForEvolveUserSpell(ObjectId spellId, Action<GetSpellEvolutionCostSuccess> succeed, Action<GetSpellEvolutionCostFail> failed)
        {
            _spellProxy.GetEvolveCost(spellId, succeed, failed);
        }

        public void CollectChestReward(int chestId, Action<CollectChestRewardSuccess> succeed, Action<CollectChestRewardFail> failed)
        {
            _rewardProxy.CollectChestReward(chestId, succeed, failed);
        }

        public void GetMissionReward(int missionId, Action<GetMissionRewardInfoSuccess> succeed, Action<GetMissionRewardInfoFail> failed)
        {
            _rewardProxy.GetMissionReward(missionId, succeed, failed);
        }

        /// <summary>
        /// Social calls go to _socilNetworkProxy; several take a single Action&lt;bool&gt;
        /// completion instead of separate success and failure callbacks.
        /// </summary>
        public void GetRewardForConnect(Action<GetFbConnectRewardInfoSuccess> succeed, Action<GetFbConnectRewardInfoFail> failed)
        {
            _socilNetworkProxy.GetRewardForConnect(succeed, failed);
        }

        public void GetFacebookInvites(Action<GetFacebookInvitesSuccess> succeed, Action<GetFacebookInvitesFail> failed)
        {
            _socilNetworkProxy.GetSocialInvites(succeed, failed);
        }

        public void CollectFriendsReward(Action<CollectFbFriendsInviteRewardSuccess> succeed, Action<CollectFbFriendsInviteRewardFail> failed)
        {
            _socilNetworkProxy.CollectFriendsReward(succeed, failed);
        }

        public void CollectConnectReward(Action<CollectFbConnectRewardSuccess> succeed, Action<CollectFbConnectRewardFail> failed)
        {
            _socilNetworkProxy.CollectConnectReward(succeed, failed);
        }

        public void InviteFriends(List<string> friendsIds, Action<bool> onComplete)
        {
            _socilNetworkProxy.InviteFriends(friendsIds, onComplete);
        }

        public void AskEnergyFromFriends(List<ObjectId> friendsIds, Action<bool> onComplete)
        {
            _socilNetworkProxy.AskEnergyFromFriends(friendsIds, onComplete);
        }

        public void GetInbox(Action<GetInboxSuccess> succeed, Action<GetInboxFail> callbackAction)
        {
            _socilNetworkProxy.GetInbox(succeed, callbackAction);
        }

        public void GiveEnergy(ObjectId requestId, Action<bool> callbackAction)
        {
            _socilNetworkProxy.GiveEnergy(requestId, callbackAction);
        }

        public void ConsumeEnergy(ObjectId requestId, Action<ConsumeEnergySuccess> succeed, Action<ConsumeEnergyFail> failed)
        {
            _socilNetworkProxy.ConsumeEnergy(requestId, succeed, failed);
        }

        public void SendGift(List<ObjectId> recipientsIds, Action<bool> succeed)
        {
            _socilNetworkProxy.SendGift(recipientsIds, succeed);
        }

        public void AcceptGift(List<ObjectId> giftIds, Action<AcceptGiftSuccess> succeed, Action<AcceptGiftFail> failed)
        {
            _socilNetworkProxy.AcceptGift(giftIds, succeed, failed);
        }

        public void SetCharacterName(string characterName, Action onSuccess, Action<string> onFail)
        {
            _userProxy.SetCharacterName(characterName, onSuccess, onFail);
        }

        public void UsePromoCode(string promoCode, Action onSuccess, Action<string> onFail)
        {
            _userProxy.UsePromoCode(promoCode, onSuccess, onFail);
        }

        /// <summary>
        /// Reward claiming is routed to the social network proxy, not to _rewardProxy.
        /// </summary>
        public void TakeReward(List<ObjectId> rewardIds, Action<UserReward> onSuccess, Action<string> onFail)
        {
            _socilNetworkProxy.TakeReward(rewardIds, onSuccess, onFail);
        }

        /// <summary>
        /// A null oldChampionId is passed through to the deck proxy as is.
        /// </summary>
        public void SelectChampion(int newChampionId, int? oldChampionId, Action succeed, Action<SelectChampionFail.FailedReason> failed)
        {
            _deckProxy.SelectChampion(newChampionId, oldChampionId, succeed, failed);
        }

        public void BuyChampionSlot(Action<UserChampionSlot> succeed, Action<BuyChampionSlotFail.FailedReason> failed)
        {
            _deckProxy.BuyChampionSlot(succeed, failed);
        }

        public void SendFeedback(int stars, string comment, Action<FeedbackSuccess> succeed, Action<FeedbackFail> failed)
        {
            _feedbackProxy.Feedback(stars, comment, succeed, failed);
        }

        public void SetFeedbackReceived(Action<SetFeedbackReceivedSuccess> succeed, Action<SetFeedbackReceivedFail> failed)
        {
            _feedbackProxy.SetFeedbackReceived(succeed, failed);
        }

        public void TryViewAdForEnergy(Action<TryViewAdForEnergySuccess> succeed, Action<TryViewAdForEnergyFail> failed)
        {
            _adsProxy.TryViewAdForEnergy(succeed, failed);
        }

        public void GiveEnergyForAd(Action<GiveEnergyForAdViewSuccess> succeed, Action<GiveEnergyForAdViewFail> failed)
        {
            _adsProxy.GiveEnergyForAd(succeed, failed);
        }

        public void AttackBoss(int championId, List<ObjectId> units, List<ObjectId> spells, Action<AttackBossSuccess> succeed, Action<AttackBossFail> failed)
        {
            _bossProxy.AttackBoss(championId, units, spells, succeed, failed);
        }

        public void CreateClan(ClanSettings clanSettings, Action<CreateClanSuccess> succeed, Action<CreateClanFail> failed)
        {
            _clanProxy.CreateClan(clanSettings, succeed, failed);
        }

        public void UpdateClan(ClanSettings clanSettings, Action<UpdateClanSuccess> succeed, Action<UpdateClanFail> failed)
        {
            _clanProxy.UpdateClan(clanSettings, succeed, failed);
        }

        /// <summary>
        /// LeaveClan, KickClanMember and PromoteClanMember take only a success callback and have no
        /// failure callback parameter.
        /// </summary>
        public void LeaveClan(Action onSucceedAction)
        {
            _clanProxy.LeaveClan(onSucceedAction);
        }

        public void KickClanMember(ObjectId characterId, Action onSucceedAction)
        {
            _clanProxy.KickClanMember(characterId, onSucceedAction);
        }

        public void PromoteClanMember(ObjectId characterId, ClanRights clanRights, Action onSucceedAction)
        {
            _clanProxy.PromoteClanMember(characterId, clanRights, onSucceedAction);
        }

        public void JoinClan(ObjectId clanId, Action onSucceedAction, Action onFail)
        {
            _clanProxy.JoinClan(clanId, onSucceedAction, onFail);
        }

        public void DisbandClan(Action<DisbandClanSuccess> succeed, Action<DisbandClanFail> failed)
        {
            _clanProxy.DisbandClan(succeed, failed);
        }

        public void AcceptJoinClan(ObjectId requestId, Action onSucceed, Action<AcceptJoinClanFail.FailedReason> onFail)
        {
            _clanProxy.AcceptJoinClan(requestId, onSucceed, onFail);
        }

        public void RejectJoinClan(ObjectId requestId, Action onSucceed, Action<RejectJoinClanFail.FailedReason> onFail)
        {
            _clanProxy.RejectJoinClan(requestId, onSucceed, onFail);
        }

        public void GetMyClanInfo(Action<GetMyClanInfoSuccess> success, Action<GetMyClanInfoFail> fail)
        {
            _clanProxy.GetMyClanInfo(success, fail);
        }

        public void AskArtifact(int artifactId, Action<AskClanArtifactSuccess> success, Action<AskClanArtifactFail> fail)
        {
            _clanProxy.AskArtifact(artifactId, success, fail);
        }

        public void VoteForArtifact(ObjectId requestId, Action<VoteForClanArtifactSuccess> success, Action<VoteForClanArtifactFail> fail)
        {
            _clanProxy.VoteForArtifact(requestId, success, fail);
        }

        public void GetMyClanRequests(Action<List<ClanRequestSent>> success, Action<GetMyClanRequestsFail.FailedReason> fail)
        {
            _clanProxy.GetMyClanRequests(success, fail);
        }

        public void StartClanBoss(int bossId, int championId, Action onSuccess, Action<StartClanBossFail.FailedReason> onFail)
        {
            _clanProxy.StartClanBoss(bossId, championId, onSuccess, onFail);
        }

        public void OpenClanBoss(int bossId, int evolve, Action onSuccess, Action<OpenClanBossFail.FailedReason> onFail)
        {
            _clanProxy.OpenClanBoss(bossId, evolve, onSuccess, onFail);
        }

        /// <summary>
        /// givenDamage is forwarded unchanged, and the success callback receives a UserReward.
        /// </summary>
        public void FinishClanBoss(int givenDamage, Action<UserReward> onSuccess, Action<FinishClanBossFail.FailedReason> onFail)
        {
            _clanProxy.FinishClanBoss(givenDamage, onSuccess, onFail);
        }

        public void ChangeClanLogo(ClanLogoInfo logo, Action onSuccess, Action<ChangeClanLogoFail.FailedReason> onFail)
        {
            _clanProxy.ChangeClanLogo(logo, onSuccess, onFail);
        }

        public void ReadMessage(List<ObjectId> messsageIds, Action onSuccess, Action<string> onFail)
        {
            _userProxy.ReadMessage(messsageIds, onSuccess, onFail);
        }

        /// <summary>
        /// Keep-alive request: returns silently when no session exists, and otherwise sends a Ping
        /// that expects a Pong reply. OnMessageSent and OnMessageReceived skip the Ping and Pong
        /// ids, so this round trip never shows or hides the loading overlay.
        /// </summary>
        public void Ping()
        {
            if (_client == null)
                return;

            var ping = new Ping();

            _client.SendMessage<Pong>(ping, (a, b) =>
            {
                /**
                 * Ничего не делаем, главное чтобы пришел ответ,
                 * и не дал клиенту отвалиться по ошибке.
                 **/
            });
        }

        /// <summary>
        /// Uses the same path as server-initiated closes. If no session is open, only the log line
        /// is written and no event fires.
        /// </summary>
        public void CloseSession(SessionClosed.ReasonClosed reason)
        {
            OnSessionClosed(new SessionClosed(reason));
        }

        /// <summary>
        /// Re-login is delegated entirely to a new ReLoginHandler built over App.Instance; this
        /// class keeps no reference to it.
        /// </summary>
        public void ReLogin(Action succeed, Action<bool> failed)
        {
            ReLoginHandler reLoginHandler = new ReLoginHandler(App.Instance, succeed, failed);
            reLoginHandler.Login();
        }

        #endregion

        #region Unity

        /// <summary>
        /// Runs at singleton creation; the auth proxy and the publisher exist from here on, while
        /// every client-bound proxy waits for OpenSession.
        /// </summary>
        protected override void OnAwake()
        {
            base.OnAwake();
            _authProxy = new AuthenticationProxy();
            Publisher = new MotorPublisher();
        }

        /// <summary>
        /// Pumps the client once per frame while a session exists; nothing is processed when
        /// _client is null.
        /// </summary>
        protected override void OnUpdate()
        {
            if (_client != null)
                _client.ProcessMessages();
        }

        /// <summary>
        /// Releasing the singleton tears down any open session without raising SessionClosed,
        /// because ResetClient is called directly rather than through OnSessionClosed.
        /// </summary>
        protected override void OnReleaseResource()
        {
            LogService.Log(this, "On release resources");
            ResetClient();
        }

        #endregion

        #region Private

        /// <summary>
        /// Installs a new client as the current session. The publisher is rebound, every proxy and
        /// manager is rebuilt over the new client, and the lifecycle, overlay and push handlers are
        /// attached.
        /// </summary>
        private void OnClientCreate(MotorClient client)
        {
            // An existing client is torn down first so that only one client, one set of proxies
            // and one pair of managers are live. Because this goes straight to ResetClient,
            // listeners get no SessionClosed for the replaced session.
            if (_client != null)
                ResetClient();

            _client = client;
            ((MotorPublisher)Publisher).Initialize(_client);
            _loginProxy = new LoginProxy(_client);

            _unitProxy = new UnitProxy(_client);
            _spellProxy = new SpellProxy(_client);
            _missionProxy = new MissionProxy(_client);
            _storeProxy = new StoreProxy(_client);
            _tutorialProxy = new TutorialProxy(_client);
            _rewardProxy = new RewardProxy(_client);
            _deckProxy = new DeckProxy(_client);
            _obeliskProxy = new ObeliskProxy(_client);
            _paymentProxy = new PaymentProxy(_client);
            _socilNetworkProxy = new SocialNetworkProxy(_client);
            _userProxy = new UserProxy(_client);
            _feedbackProxy = new FeedbackProxy(_client);
            _adsProxy = new AdProxy(_client);
            _bossProxy = new WorldBossProxy(_client);
            _clanProxy = new ClanProxy(_client);

            _battleManager = new BattleManager(_client);
            _offerManager = new OfferManager(_client);

            // These six lifecycle and overlay handlers are each detached again in ResetClient.
            _client.SessionOpened += OnSessionOpened;
            _client.SessionClosed += OnSessionClosed;
            _client.SessionFailed += OnSessionError;
            _client.MissedHandler += OnMissedHandler;
            _client.MessageSent += OnMessageSent;
            _client.MessageReceived += OnMessageReceived;

            // Typed subscriptions for server pushes; ResetClient drops them all at once with
            // UnsubscribeAll.
            _client.Subscribe<UserUpdateResponse>(OnUserUpdated);
            _client.Subscribe<UserNotificationResponse>(OnUserNotificationHandler);
            _client.Subscribe<BossSpawnedResponse>(OnBossSpawned);
            _client.Subscribe<Bye>(OnBye);

            _battleManager.PvpRevengeAsked += OnPvpRevengeAsked;
        }

        /// <summary>
        /// Does nothing when _client is already null, so repeated calls are no-ops. Close and
        /// UnsubscribeAll run before the handlers are detached and the client is disposed. Each
        /// proxy is then disposed and nulled, while the two managers are disposed but keep their
        /// fields.
        /// </summary>
        private void ResetClient()
        {
            if (_client != null)
            {
                _client.Close();
                _client.UnsubscribeAll();

                _client.SessionOpened -= OnSessionOpened;
                _client.SessionClosed -= OnSessionClosed;
                _client.SessionFailed -= OnSessionError;
                _client.MissedHandler -= OnMissedHandler;
                _client.MessageSent -= OnMessageSent;
                _client.MessageReceived -= OnMessageReceived;
                _battleManager.PvpRevengeAsked -= OnPvpRevengeAsked;
                _client.Dispose();
                _battleManager.Dispose();
                _offerManager.Dispose();

                _loginProxy.Dispose();
                _loginProxy = null;

                _unitProxy.Dispose();
                _unitProxy = null;

                _spellProxy.Dispose();
                _spellProxy = null;

                _missionProxy.Dispose();
                _missionProxy = null;

                _storeProxy.Dispose();
                _storeProxy = null;

                _tutorialProxy.Dispose();
                _tutorialProxy = null;

                _rewardProxy.Dispose();
                _rewardProxy = null;

                _deckProxy.Dispose();
                _deckProxy = null;

                _obeliskProxy.Dispose();
                _obeliskProxy = null;

                _paymentProxy.Dispose();
                _paymentProxy = null;

                _socilNetworkProxy.Dispose();
                _socilNetworkProxy = null;

                _userProxy.Dispose();
                _userProxy = null;

                _feedbackProxy.Dispose();
                _feedbackProxy = null;

                _adsProxy.Dispose();
                _adsProxy = null;

                _bossProxy.Dispose();
                _bossProxy = null;

                _clanProxy.Dispose();
                _clanProxy = null;

                // Clearing _client last marks the session as gone for Ping, OnUpdate and
                // OnSessionClosed.
                _client = null;
            }
        }

        #region Events

        /// <summary>
        /// Logs the event and re-raises it to listeners without the MotorClient sender.
        /// </summary>
        private void OnSessionOpened(MotorClient client, SessionOpenedEvent sessionOpenedEvent)
        {
            LogService.Log(this, LogType.Network, "Session opened");

            if (SessionOpened != null)
                SessionOpened(sessionOpenedEvent);
        }

        #region NewMethod
        
        /// <summary>
        /// Any incoming message except a Pong hides the loading overlay, so the reply to a real
        /// request clears the overlay that was shown when the request was sent.
        /// </summary>
        private void OnMessageReceived(MotorClient client, IMessage message)
        {
            if (message.Id != this._pongMsgId)
            {
                NetworkLoading.Hide();
            }
        }

        /// <summary>
        /// Any outgoing message except a Ping shows the overlay. For example, a store request shows
        /// it, while a keep-alive Ping leaves it as it is.
        /// </summary>
        private void OnMessageSent(MotorClient client, IMessage message)
        {
            if (message.Id != this._pingMsgId)
            {
                NetworkLoading.Show();
            }
        }

        #endregion

        /// <summary>
        /// Logs a warning only; the message is not raised to listeners and the session stays open.
        /// </summary>
        private void OnMissedHandler(MotorClient client, SessionMessageEvent message)
        {
            LogService.Warning(this, LogType.Network, "Missed handler: {0}", message.Message);
        }

        /// <summary>
        /// InvalidConnectParam, or a SocketException whose code IsInternetConnectionError accepts,
        /// is reported as SessionTimeout without an error log. Anything else is logged as an error
        /// and reported as Error with the exception text. For example, a SocketException with
        /// TimedOut becomes SessionTimeout, while a non-socket exception becomes Error.
        /// </summary>
        private void OnSessionError(MotorClient client, SessionFailedEvent message)
        {
            if (message.Reason == SessionFailedEvent.FailedReason.InvalidConnectParam ||
                IsInternetConnectionError(message))
            {
                OnSessionClosed(new SessionClosed(Minonix.Client.Network.SessionClosed.ReasonClosed.SessionTimeout));
                return;
            }

            LogService.Error(this, LogType.Network, "Session error: {0}", message.Exception);

            OnSessionClosed(new SessionClosed(Minonix.Client.Network.SessionClosed.ReasonClosed.Error, message.Exception.ToString()));
        }

        /// <summary>
        /// Returns true only for a SocketException carrying one of the six listed codes. Any other
        /// exception type, or a null exception, fails the cast and returns false.
        /// </summary>
        private bool IsInternetConnectionError(SessionFailedEvent message)
        {
            var socketException = message.Exception as SocketException;
            if (socketException != null)
            {
                switch (socketException.SocketErrorCode)
                {
                    case SocketError.NotConnected:
                    case SocketError.TimedOut:
                    case SocketError.ConnectionRefused:
                    case SocketError.NetworkUnreachable:
                    case SocketError.HostUnreachable:
                    case SocketError.HostNotFound:
                        return true;
                    default:
                        return false;
                }
            }
            return false;
        }

        /// <summary>
        /// The client's close event is always reported as SessionTimeout; the SessionClosedEvent
        /// argument is not read.
        /// </summary>
        private void OnSessionClosed(MotorClient client, SessionClosedEvent reason)
        {
            OnSessionClosed(new SessionClosed(Minonix.Client.Network.SessionClosed.ReasonClosed.SessionTimeout));
        }

        /// <summary>
        /// This is the common end point for every close. Listeners run before ResetClient, so their
        /// handlers still see the old _client and proxies. The _client check makes later closes of
        /// an already reset session only log.
        /// </summary>
        private void OnSessionClosed(SessionClosed sessionClosed)
        {
            LogService.Log(this, LogType.Network, "Session closed " + sessionClosed.Reason + ". " + sessionClosed.AdditionalInfo);
            if (_client != null)
            {
                if (SessionClosed != null)
                    SessionClosed(sessionClosed);
                ResetClient();
            }
        }

        private void OnUserUpdated(MotorClient sender, UserUpdateResponse message)
        {
            if (UserUpdated != null)
                UserUpdated(message);
        }

        private void OnUserNotificationHandler(MotorClient sender, UserNotificationResponse message)
        {
            if (UserNotificated != null)
                UserNotificated(message);
        }

        private void OnBossSpawned(MotorClient sender, BossSpawnedResponse spawnedResponse)
        {
            if (BossSpawned != null)
                BossSpawned(spawnedResponse);
        }

        /// <summary>
        /// Listeners get the raw Bye first. The session then closes with reason Maintenance for
        /// ServerMaintenance and Bye for every other ByeReason, and CloseSession routes that
        /// through OnSessionClosed.
        /// </summary>
        private void OnBye(MotorClient sender, Bye message)
        {
            if (Bye != null)
                Bye(message);
            LogService.Log(this, "Session closed. Bye Reason = " + message.Reason);
            SessionClosed.ReasonClosed reasonClosed = Minonix.Client.Network.SessionClosed.ReasonClosed.Bye;
            switch (message.Reason)
            {
                case global::Motor.Protocol.Messages.Bye.ByeReason.ServerMaintenance:
                    reasonClosed = Minonix.Client.Network.SessionClosed.ReasonClosed.Maintenance;
                    break;
            }
            CloseSession(reasonClosed);
        }

        private void OnPvpRevengeAsked(PvpRevengeAsked pvpRevengeAsked)
        {
            if (PvpRevengeAsked != null)
                PvpRevengeAsked(pvpRevengeAsked);
        }

        #endregion

        #region LOGGING

        /// <summary>
        /// Serializes each received message with Json.NET for the network log, then raises
        /// MessageLogEvent with the original object.
        /// </summary>
        private void ClientOnMessageReceived(MotorClient motorClient, IMessage message)
        {
            var msg = JsonConvert.SerializeObject(message);
            LogService.Log(this, LogType.Network, "Message Received : {0}", msg);
            LogMessage("Message Received : ", message);
        }

        private void ClientOnMessageSent(MotorClient motorClient, IMessage message)
        {
            var msg = JsonConvert.SerializeObject(message);
            LogService.Log(this, LogType.Network, "Message sent : {0}", msg);
            LogMessage("Message sent : ", message);
        }

        /// <summary>
        /// Raises MessageLogEvent only when it has subscribers; the prefix argument tells sent
        /// messages from received ones.
        /// </summary>
        private void LogMessage(string sent, IMessage message)
        {
            if (MessageLogEvent != null)
                MessageLogEvent(sent, message);
        }

        #endregion

        #endregion

        #endregion
    }
}
