using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Tutorials;
using Common.Models.Clans;
using Core.Services.Domain;
using GameServer;
using Gui.Views.Popup.ArtifactRequestPopup;
using Gui.Views.Screens.Chat;
using Gui.Views.Screens.Clans.ClanInfo.ArtifactRequest;
using Minonix.Client.Battle;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Battle.Game;
using Minonix.Client.Battle.Type;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views;
using Minonix.Client.Gui.Views.Popup.ClanInfo;
using Minonix.Client.Gui.Views.Popup.MailBox;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Views.Popup.StartMission;
using Minonix.Client.Gui.Views.Screens.Clans;
using Minonix.Client.Gui.Views.Screens.Clans.ClanInfo;
using Minonix.Client.Gui.Views.WorldBoss;
using Minonix.Client.Gui.Views.WorldBoss.SelectArmy;
using Minonix.Client.Gui.Views.WorldBoss.SelectArmy.Domain;
using Minonix.Client.Gui.Views.WorldBoss.Signals;
using Minonix.Client.Network;
using Minonix.Client.Scripts.Core.Services;
using Motor.Client.Network;
using Motor.Model.Boss;
using Motor.Model.Extensions;
using Motor.Protocol.Authentication;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;
using UnityEngine.SceneManagement;
using Xunit;
using ClientBossSettings = Minonix.Client.Core.BossSettings.BossSettings;

namespace Client.Tests
{
    /// <summary>The started game of the clan jobs' tests, with another player and the ways back to the map.</summary>
    public abstract class ClanGame
    {
        protected readonly StartedGame _game;

        protected ClanGame(StartedGame game)
        {
            _game = game;
        }

        protected T Get<T>()
        {
            return _game.Injector.GetInstance<T>();
        }

        protected IApp App
        {
            get { return _game.App; }
        }

        protected Character Me
        {
            get { return _game.Server.State.FindCharacter(App.UserData.CharacterId); }
        }

        protected void Tap(string name)
        {
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap(name)), name + " not among: " + string.Join("; ", Host.Scenes.Tappable().Take(60)));
        }

        /// <summary>The map's clan button, then the new clan's name typed, its open entry and its badge's third shield
        /// picked (the badge screen offers no paid change here) and created.</summary>
        protected Clan CreateClan()
        {
            Tap("ClanButton/_uiItem");
            Assert.True(_game.RunUntil(() => Host.Scenes.Type("_nameInputField", "Clan " + _game.Server.State.Clans.Count)));
            _game.RunFrames(5);
            Tap("_entryPicker/_nextItemBtn");
            _game.RunFrames(5);
            Tap("_changeIconButton");
            Tap("shield_02.png");
            Assert.DoesNotContain(Host.Scenes.Tappable(), t => t.StartsWith("tap _changeButton "));
            Tap("ClanBadgeScreen(Clone)/_createButton");
            _game.RunFrames(5);
            Tap("_createClanSubscreenView/_createButton");
            Assert.True(_game.RunUntil(() => App.ClanInfo != null));
            return _game.Server.State.ClanOf(Me);
        }

        /// <summary>The player's own clan (created as its leader when he has none) with another player in it.</summary>
        protected OtherPlayer OwnClanWithOther()
        {
            if (App.ClanInfo == null)
            {
                var created = ObjectId.Empty;
                Get<IClanService>().CreateClan(new ClanSettings { Title = "Clan " + _game.Server.State.Clans.Count, Logo = new ClanLogoInfo(), EntryType = ClanEntry.Opened, MinEntryLevel = 1 },
                    id => created = id, reason => Assert.Fail(reason.ToString()));
                Assert.True(_game.RunUntil(() => created != ObjectId.Empty));
            }
            var other = new OtherPlayer(_game);
            Assert.IsType<JoinClanSuccess>(other.Ask(new JoinClan { ClanId = App.ClanInfo.Id }));
            return other;
        }

        /// <summary>Closes the popup with its own close button.</summary>
        protected void Close(string view)
        {
            var views = Get<IViewManager>();
            Assert.True(_game.RunUntil(() =>
            {
                var button = views.GetView(view).GetComponentsInChildren<tk2dUIItem>(true).FirstOrDefault(b => b.name == "_closeButton");
                if (button != null) button.SimulateClick();
                return !views.IsViewActiveAndEnabled(view);
            }));
        }

        /// <summary>The result popup's continue (after its slide-in) loads the map.</summary>
        protected bool BackToTheMap()
        {
            return _game.RunUntil(() => { Host.Scenes.Tap("_continueButton"); return SceneManager.GetActiveScene().name == "Map"; }, 60);
        }

        protected static SelectArmyData Army(SelectArmyView view)
        {
            return (SelectArmyData)typeof(SelectArmyView).GetField("_model", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        }
    }

    /// <summary>Jobs 29-33 and 35: clans, clan artifacts, clan boss raids, chat, world boss, Facebook.</summary>
    [Collection("Started game")]
    public class ClanJobsTests : ClanGame
    {
        public ClanJobsTests(StartedGame game) : base(game)
        {
        }

        [Fact]
        public void ClanIsCreatedItsMemberPromotedAndKickedItsSettingsSavedItIsDisbandedAndAnotherIsJoinedAndLeft()
        {
            var clans = Get<IClanService>();
            var views = Get<IViewManager>();
            // No popup left by an earlier test in the way.
            views.CloseAllViews(true);
            if (App.ClanInfo != null)
            {
                var left = false;
                clans.DisbandClan(() => left = true, reason => Assert.Fail(reason.ToString()));
                Assert.True(_game.RunUntil(() => left));
            }
            // Clans open after a mission the new guest hasn't played.
            var opens = Get<ISettings>().ClanSettings.OpensAfterMission;
            if (!Me.Profile.CompletedMissions.Any(m => m.Id == opens))
                Me.Profile.CompletedMissions.Add(new CompletedMission { Id = opens });
            App.UserInfo.CampaignProgress.CompletedMissionIds[opens] = new CompletedMission { Id = opens };
            var screens = Get<INavigationService>();
            screens.Navigate(screens.GetScreen<BaseClansScreenView>());
            Get<ClansSingnals.OpenClansViewSignal>().Dispatch(new ClansScreenViewModel { ClanScreenTabType = ClanScreenTabType.Create, ResetPrevInput = true });
            var create = UnityEngine.Object.FindObjectOfType<CreateClanSubscreenView>();
            create.GetComponentsInChildren<UnityEngine.UI.InputField>(true).Single(f => f.name == "_nameInputField").text = "Clan " + _game.Server.State.Clans.Count;
            _game.RunFrames(1);
            // The entry picker's next choice: an open clan.
            create.GetComponentsInChildren<Minonix.Client.Gui.Widgets.Pickers.TextPicker>(true).Single(p => p.name == "_entryPicker")
                .GetComponentsInChildren<tk2dUIItem>(true).Single(b => b.name == "_nextItemBtn").SimulateClick();
            Assert.True(Host.Scenes.Tap("_createButton"));
            Assert.True(_game.RunUntil(() => App.ClanInfo != null));
            var clan = _game.Server.State.ClanOf(Me);
            Assert.Equal(ClanRights.Leader, clan.Members[Me.Id]);

            var other = new OtherPlayer(_game);
            Assert.IsType<JoinClanSuccess>(other.Ask(new JoinClan { ClanId = App.ClanInfo.Id }));
            List<ClanMemberModel> members = null;
            clans.GetClanMembers(App.ClanInfo.Id, list => members = list);
            Assert.True(_game.RunUntil(() => members != null));
            var member = members.Single(m => m.CharacterId == other.Id);

            views.AddView("ClanMemberInfoPopup", new ClanInfoPopupVo { ClanMemberModel = member });
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_promoteBtn")));
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_yesBtn")));
            Assert.True(_game.RunUntil(() => clan.Members[other.Id] == ClanRights.Officer && member.Rights == ClanRights.Officer));
            Assert.True(_game.RunUntil(() => other.Got<PromoteClanMemberNotification>() != null));
            Assert.True(_game.RunUntil(() => !views.IsViewActiveAndEnabled("YesNoPopup")));

            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_kickBtn")));
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_yesBtn")));
            Assert.True(_game.RunUntil(() => !clan.Members.ContainsKey(other.Id) && !views.IsViewActiveAndEnabled("ClanMemberInfoPopup")));
            Assert.True(_game.RunUntil(() => other.Got<KickClanMemberNotification>() != null));

            // The clan's settings: a new description saved, then the clan disbanded from there.
            Assert.True(_game.RunUntil(() => Get<IClanModel>().MyClanInfo != null));
            Get<ClansSingnals.OpenClanSettingsViewSignal>().Dispatch(new ClanSettingsScreenModel { ClanInfo = Get<IClanModel>().MyClanInfo });
            var settings = UnityEngine.Object.FindObjectOfType<ClanSettingsScreenView>();
            settings.GetComponentsInChildren<UnityEngine.UI.InputField>(true).Single(f => f.name == "_clanDescription").text = "Open to all";
            _game.RunFrames(1);
            Assert.True(Host.Scenes.Tap("_saveButton"));
            Assert.True(_game.RunUntil(() => clan.Description == "Open to all" && Get<IClanModel>().MyClanInfo.Description == "Open to all"));
            Get<ClansSingnals.OpenClanSettingsViewSignal>().Dispatch(new ClanSettingsScreenModel { ClanInfo = Get<IClanModel>().MyClanInfo });
            _game.RunFrames(1);
            Assert.True(Host.Scenes.Tap("_dismissButton"));
            _game.RunFrames(1);
            Assert.True(Host.Scenes.Tap("_dismissBtn"));
            Assert.True(_game.RunUntil(() => App.ClanInfo == null && UnityEngine.Object.FindObjectOfType<ClansScreenView>() != null));
            Assert.Null(_game.Server.State.ClanOf(Me));

            // Another's open clan, among the recommended, is joined and left.
            var leader = new OtherPlayer(_game);
            Assert.IsType<CreateClanSuccess>(leader.Ask(new CreateClan { Title = "Clan " + _game.Server.State.Clans.Count, Logo = new ClanLogoInfo(), EntryType = ClanEntry.Opened, MinEntryLevel = 1 }));
            var theirs = _game.Server.State.Clans.Values.Single(c => c.Members.ContainsKey(leader.Id));
            Get<ClansSingnals.OpenClansViewSignal>().Dispatch(new ClansScreenViewModel { ClanScreenTabType = ClanScreenTabType.Join, ResetPrevInput = true });
            ClanItem item = null;
            Assert.True(_game.RunUntil(() => (item = UnityEngine.Object.FindObjectsOfType<ClanItem>().FirstOrDefault(i => i.ClanInfo != null && i.ClanInfo.Id == theirs.Id)) != null));
            // A touch on the list's row: the engine's mouse down and up on its collider.
            item.gameObject.SendMessage("OnMouseDown");
            item.gameObject.SendMessage("OnMouseUp");
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("ClanInfoPopup")));
            Assert.True(Host.Scenes.Tap("_btn"));
            Assert.True(_game.RunUntil(() => App.ClanInfo != null && App.ClanInfo.Id == theirs.Id && theirs.Members.ContainsKey(Me.Id)));
            Assert.True(_game.RunUntil(() => leader.Got<JoinClanNotification>() != null));

            // The clan's info, once loaded, offers the leave button.
            Assert.True(_game.RunUntil(() => Get<IClanModel>().MyClanInfo != null && Get<IClanModel>().MyClanInfo.Id == theirs.Id));
            views.AddView("ClanDeepInfoPopup", new ClanInfoPopupVo { ClanInfo = Get<IClanModel>().MyClanInfo });
            _game.RunFrames(1);
            Assert.True(Host.Scenes.Tap("_leaveBtn"));
            // This question's "no" is the leaving answer.
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_noBtn")));
            Assert.True(_game.RunUntil(() => App.ClanInfo == null && !theirs.Members.ContainsKey(Me.Id)));
            Assert.True(_game.RunUntil(() => leader.Got<LeaveClanNotification>() != null));
            screens.Navigate(screens.GetScreen<Minonix.Client.Gui.Views.Screens.MapScreenView>());
        }


        [Fact]
        public void AClanMatesArtifactRequestIsVotedForOnTheRequestsTab()
        {
            var other = OwnClanWithOther();
            var clan = _game.Server.State.ClanOf(Me);
            Assert.IsType<AskClanArtifactSuccess>(other.Ask(new AskClanArtifact { ArtifactId = 2 }));
            var theirs = clan.ArtifactRequests.Single(r => r.CharacterId == other.Id);

            // The map's clan button, the requests tab: the mate's request is listed with its gift button, which votes.
            Get<IViewManager>().CloseAllViews(true);
            Tap("ClanButton/_uiItem");
            Tap("_buttonGroup/toggleBtns[1]/uiItem");
            Tap("ArtifactRequestItemView(Clone)/_giftButton");
            Assert.True(_game.RunUntil(() => App.ClanInfo.ArtifactVotes.Any(v => v.RequestId == theirs.Id)));
            Assert.Equal(1, theirs.VotesReceived);
            Assert.True(_game.RunUntil(() => other.Got<VoteForClanArtifactNotification>() != null));
            Assert.DoesNotContain(Host.Scenes.Tappable(), t => t.Contains("/_giftButton "));
            var screens = Get<INavigationService>();
            screens.Navigate(screens.GetScreen<Minonix.Client.Gui.Views.Screens.MapScreenView>());
        }

        [Fact]
        public void TheSocialCallsReachTheServer()
        {
            var friend = _game.Server.State.CreateCharacter(ObjectId.Empty, ObjectId.Empty);
            friend.SocialId = "fb-friend";
            var social = Get<Minonix.Client.Scripts.Core.Services.ISocialNetworkProxy>();
            var done = 0;
            social.GetSocialInvites(ok => done++);
            social.InviteFriends(new List<string> { "fb-friend" }, ok => done++);
            social.AskEnergyFromFriends(new List<string> { "fb-friend" }, ok => done++);
            Assert.True(_game.RunUntil(() => done == 3));
            Assert.True(Me.Saw("GetFacebookInvites") && Me.Saw("InviteFbFriends"));
            Assert.Contains(friend.EnergyRequesters, r => r.CharacterId == Me.Id);
        }

        /// <summary>
        /// On a started game of their own, a player to whom the clans are open: the clan boss fight
        /// (job 31) leaves the map for the battle, and the chat (job 32) is used from the map.
        /// </summary>
        public class OwnGame : ClanGame, IClassFixture<MapPlayer>
        {
            public OwnGame(MapPlayer game) : base(game)
            {
                // The map's popups put away at the start have left the screen.
                Assert.True(_game.RunUntil(() => UnityEngine.Object.FindObjectsOfType<AbstractView>().Length == 0));
            }

            [Fact]
            public void ChatMessageIsSentAndShownAClanMatesIsReceivedAndAPrivateReplyReachesHimAlone()
            {
                var clan = App.ClanInfo == null ? CreateClan() : _game.Server.State.ClanOf(Me);
                // Back to the map: the menu's world map, then the first quest's island, where the chat button shows
                // (with the day's reward not yet taken, which is collected first).
                Tap("_mapButton");
                Tap("_quests[0]/_uiItem");
                if (App.UserInfo.UserDailyReward != null)
                    Assert.True(_game.RunUntil(() => Get<IViewManager>().IsViewActiveAndEnabled("DailyRewardPopup") && Host.Scenes.Tap("_collectButton"), 40));
                Assert.True(_game.RunUntil(() => Get<IViewManager>().GetCountViews() == 0));
                Tap("ChatButton/_uiItem");
                _game.RunFrames(5);
                Assert.True(Host.Scenes.Type("_inputField", "hello clan"));
                Tap("_sendButton/_uiItem");
                Assert.True(_game.RunUntil(() => Shown("hello clan")));
                Assert.Contains(clan.Chat, m => m.Body == "hello clan" && m.SenderId == Me.Id);

                // A clan mate on his own chat connection writes to the clan: the chat shows it, its session still open.
                var other = new OtherPlayer(_game);
                Assert.IsType<JoinClanSuccess>(other.Ask(new JoinClan { ClanId = clan.Id }));
                var otherChat = new OtherPlayer(_game, other);
                Assert.IsType<EnterClanChatSuccess>(otherChat.Ask(new EnterClanChat()));
                Assert.IsType<SendChatMessageSuccess>(otherChat.Ask(new SendChatMessage { Room = ChatRoom.Clan, Body = "hi back" }));
                Assert.True(_game.RunUntil(() => Shown("hi back")));
                Assert.True(Network.Chat.ChatClient.Instance.Active);

                // The mate's message touched, its details' private chat: the reply goes to him alone, not to the clan.
                var third = new OtherPlayer(_game);
                Assert.IsType<JoinClanSuccess>(third.Ask(new JoinClan { ClanId = clan.Id }));
                var thirdChat = new OtherPlayer(_game, third);
                Assert.IsType<EnterClanChatSuccess>(thirdChat.Ask(new EnterClanChat()));
                var rows = UnityEngine.Object.FindObjectsOfType<ChatMessageView>().Where(v => v.GetComponent<UnityEngine.Collider>().enabled).ToList();
                Assert.Equal("ChatMessageView(Clone)", Host.Scenes.Touch("ChatMessageView(Clone)", rows.FindIndex(v => v.ChatMessage.Body == "hi back") + 1));
                Tap("_privateChatBtn");
                Assert.True(Host.Scenes.Type("_inputField", "psst"));
                Tap("_sendButton/_uiItem");
                Assert.True(_game.RunUntil(() => otherChat.Got<ChatMessageReceived>().Message.Body == "psst"));
                Assert.Equal(other.Id, otherChat.Got<ChatMessageReceived>().Message.RecipientId);
                _game.RunFrames(10);
                thirdChat.Got<ChatMessageReceived>();
                Assert.DoesNotContain(thirdChat.Received.OfType<ChatMessageReceived>(), m => m.Message.Body == "psst");
                // He answers privately twice in the same words: the private chat keeps the reply and both answers.
                for (var i = 0; i < 2; i++)
                    Assert.IsType<SendChatMessageSuccess>(otherChat.Ask(new SendChatMessage { Room = ChatRoom.Clan, RecipientId = Me.Id, Body = "psst" }));
                var privateChat = Get<global::Core.Services.IChatService>().GetMessages(global::Gui.Views.Screens.Chat.Domain.ChatType.Private);
                Assert.True(_game.RunUntil(() => privateChat.Count(m => m.Body == "psst") == 3));
                Tap("_closeBtn");
                Assert.True(_game.RunUntil(() => UnityEngine.Object.FindObjectOfType<ChatView>() == null));
            }

            /// <summary>A row of the chat's list shows the message.</summary>
            private static bool Shown(string body)
            {
                return UnityEngine.Object.FindObjectsOfType<ChatMessageView>().Any(v => v.ChatMessage != null && v.ChatMessage.Body == body);
            }

            [Fact]
            public void ClanBossIsOpenedWaitsForItsAttackerFallsInTheFightAndItsRewardsLand()
            {
                {
                    var other = OwnClanWithOther();
                    var clans = Get<IClanService>();
                    var model = Get<IClanModel>();
                    var views = Get<IViewManager>();
                    var loaded = false;
                    clans.GetMyClanInfo(() => loaded = true);
                    Assert.True(_game.RunUntil(() => loaded));
                    var boss = model.ClanBosses[0].ClanBoss;
                    clans.OpenClanBoss(boss.BaseId, boss.CurrentEvolve, null, () => Assert.Fail("not opened"));
                    Assert.True(_game.RunUntil(() => model.ClanBosses[0].ClanBossModelType == ClanBossModelType.InProgress));
                    // The raids tab's rules.
                    views.AddView("ClanRaidsRulesPopup");
                    Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("ClanRaidsRulesPopup")));
                    Close("ClanRaidsRulesPopup");

                    var champion = _game.Server.State.FindCharacter(other.Id).Profile.Champions[0].BaseId;
                    Assert.IsType<StartClanBossSuccess>(other.Ask(new StartClanBoss { BossId = boss.BaseId, ChampionId = champion }));
                    Assert.True(_game.RunUntil(() => model.ActiveClanBossInfo.AttackingCharacterId == other.Id));
                    Get<StartClanBossMissionSignal>().Dispatch(new ClanBossMissionInfo(boss.BaseId, model.ClanBosses[0].CurrentHp));
                    Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("BossUnderAttackPopup")));
                    Assert.False(Me.Saw("StartClanBoss"));
                    Assert.IsType<FinishClanBossSuccess>(other.Ask(new FinishClanBoss { GivenDamage = 5 }));
                    Assert.True(_game.RunUntil(() => model.ActiveClanBossInfo.AttackingCharacterId == ObjectId.Empty));
                    views.CloseAllViews(true);

                    var hp = model.ClanBosses[0].CurrentHp;
                    var coins = App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Coins);
                    views.AddView("StartMissionPopup", new StartClanRaidBossVo { ClanGameChampion = boss, CurrentHp = hp, TotalHp = boss.StatsInfo.Hp });
                    _game.RunFrames(1);
                    Assert.True(Host.Scenes.Tap("_playButton"));
                    Assert.True(_game.RunUntil(() => BattleGame.Instance != null && BattleGame.Instance.IsInited, 40));
                    var fought = BattleGame.Instance.BattleField.GetSideModel(BattleFieldSide.Right).Champion;
                    Assert.Equal(hp, fought.Model.CurrentHp);
                    // The boss falls: the fight ends, its damage is sent, and the clan's defeat reward waits on the map.
                    fought.Damage(hp);
                    Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("ClanBossWinPopup"), 40));
                    Assert.Contains(_game.Server.State.ClanOf(Me).KilledBosses, k => k.BossId == boss.BaseId);
                    Assert.Equal(coins + hp, App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Coins));
                    Assert.True(BackToTheMap());
                    // The map shows the returning player the day's reward first (when not yet taken); it is collected.
                    if (App.UserInfo.UserDailyReward != null)
                        Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("DailyRewardPopup") && Host.Scenes.Tap("_collectButton"), 40));
                    Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("DefeatClanBossRewardPopup"), 40));
                    coins = App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Coins);
                    _game.RunFrames(1);
                    Assert.True(Host.Scenes.Tap("_claimBtn"));
                    Assert.True(_game.RunUntil(() => App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Coins) == coins + 50));
                }
            }
        }

        /// <summary>The world boss (job 33) fights in a scene of its own, on a started game of its own.</summary>
        public class WorldBossGame : ClanGame, IClassFixture<StartedGame>
        {
            public WorldBossGame(StartedGame game) : base(game)
            {
            }

            [Fact]
            public void WorldBossTakesTheChosenArmyItsRewardsLandAndTheArmyIsFreeTheNextDay()
            {
                var screens = Get<INavigationService>();
                var views = Get<IViewManager>();
                var coins = App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Coins);
                var damage = App.WorldBossInfo.BossInfo.TotalDamage;
                screens.Navigate(screens.GetScreen<WorldBossView>());
                Get<OpenSelectArmyViewSignal>().Dispatch();
                var view = UnityEngine.Object.FindObjectOfType<SelectArmyView>();
                var picked = Army(view).Army.Where(a => a.Available).Take(2).ToList();
                picked.ForEach(a => a.Selected = true);
                view.StartSignal.Dispatch(Army(view));
                Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "BossFight"));
                var dealt = App.WorldBossInfo.BossInfo.TotalDamage - damage;
                Assert.True(dealt > 0);
                Assert.Equal(Me.Profile.Boss.TotalDamage, App.WorldBossInfo.BossInfo.TotalDamage);
                Assert.Equal(coins + dealt, App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Coins));
                Assert.True(BackToTheMap());
                // The map opens on the boss's screen again.
                Assert.True(_game.RunUntil(() => Get<INavigationService>().Navigator.GetCurrent() is WorldBossView));

                // Used today, the army is free again after the next refresh time.
                Get<OpenSelectArmyViewSignal>().Dispatch();
                view = UnityEngine.Object.FindObjectOfType<SelectArmyView>();
                Assert.All(picked, p => Assert.False(Army(view).Army.Single(a => a.ObjectId == p.ObjectId).Available));
                App.WorldBossInfo.BossInfo.AttackTimestamp = App.WorldBossInfo.BossInfo.AttackTimestamp.AddDays(-1);
                Get<UnlockArmySignal>().Dispatch();
                Assert.All(picked, p => Assert.True(Army(view).Army.Single(a => a.ObjectId == p.ObjectId).Available));

                // The boss's time is up: the defeat reward of the player's damage, and a new boss.
                screens = Get<INavigationService>();
                screens.Navigate(screens.GetScreen<Minonix.Client.Gui.Views.Screens.MapScreenView>());
                var gems = App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Gems);
                var boss = App.WorldBossInfo.BossInfo.BossId;
                var total = App.WorldBossInfo.BossInfo.TotalDamage;
                _game.Server.SpawnBoss();
                Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("DefeatBossRewardPopup")));
                Assert.True(Host.Scenes.Tap("_claimRewardButton"));
                Assert.True(_game.RunUntil(() => !views.IsViewActiveAndEnabled("DefeatBossRewardPopup")));
                var reward = _game.Server.State.Design.BossSettings.DefeatRewards.Where(r => total >= r.MinTotalDamage).OrderBy(r => r.MinTotalDamage).Last();
                Assert.True(_game.RunUntil(() => App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Gems) == gems + ((GemsGameItem)reward.Reward[0]).Amount));
                Assert.NotEqual(boss, App.WorldBossInfo.BossInfo.BossId);
            }
        }

        /// <summary>A returning player past the missions that open the clans and the world boss.</summary>
        public sealed class MapPlayer : StartedGame
        {
            public MapPlayer() : base(profile =>
            {
                Returning(profile);
                profile.CompletedMissions = new[] { 1001, 1002, 1003 }.Select(id => new CompletedMission { Id = id }).ToList();
            })
            {
            }
        }

        /// <summary>The map's own ways into the clans (29-31), the chat (32), the world boss (33) and the mailbox (34), tapped.</summary>
        public class MapEntries : ClanGame, IClassFixture<MapPlayer>
        {
            public MapEntries(MapPlayer game) : base(game)
            {
                // Each job starts on the map with no popup open (the day's reward shown on the map's start closed).
                var screens = Get<INavigationService>();
                screens.Navigate(screens.GetScreen<Minonix.Client.Gui.Views.Screens.MapScreenView>());
                _game.RunFrames(5);
                Get<IViewManager>().CloseAllViews(true);
                _game.RunFrames(5);
            }

            [Fact]
            public void ClanIsCreatedFromTheMapsClanButtonAndOnItsTabsAnArtifactIsRequestedAndItsBossOpened()
            {
                var clan = CreateClan();
                Assert.Equal(ClanRights.Leader, clan.Members[Me.Id]);
                Assert.Equal(ClanEntry.Opened, clan.EntryType);
                Assert.Equal(2, clan.Logo.Shield);

                // The requests tab's request button offers the artifacts to ask for; the first one touched is requested,
                // and the tab lists the player's request in place of the button.
                Tap("_buttonGroup/toggleBtns[1]/uiItem");
                Tap("ClanArtifactRequestStatusView(Clone)/_requestButton");
                Assert.True(_game.RunUntil(() => Get<IViewManager>().IsViewActiveAndEnabled("AvailableArtifactPopup")));
                Assert.True(_game.RunUntil(() => UnityEngine.Object.FindObjectsOfType<AvailableArtifactItemView>().Any(r => r.Data != null)));
                _game.RunFrames(20);
                Assert.Equal("AvailableArtifactItemView(Clone)", Host.Scenes.Touch("AvailableArtifactItemView(Clone)"));
                Tap("ArtifactRequestPopup(Clone)/_requestButton");
                Assert.True(_game.RunUntil(() => clan.ArtifactRequests.Any(r => r.CharacterId == Me.Id)));
                Assert.True(_game.RunUntil(() => UnityEngine.Object.FindObjectsOfType<ArtifactRequestItemView>().Length == 1
                    && !Host.Scenes.Tappable().Any(t => t.Contains("/_requestButton "))));

                // The raids tab: the clan's first boss opened.
                Tap("_buttonGroup/toggleBtns[2]/uiItem");
                Assert.True(_game.RunUntil(() => Me.Saw("GetMyClanInfo") && Get<IClanModel>().ClanBosses.Count > 0));
                // The boss's row, once the list shows the clan's bosses.
                Assert.True(_game.RunUntil(() => { Host.Scenes.Tap("ClanRaidsBossItem(Clone)/_btn"); return Me.Saw("OpenClanBoss"); }));
                Assert.True(_game.RunUntil(() => Get<IClanModel>().ClanBosses[0].ClanBossModelType == ClanBossModelType.InProgress));
            }

            [Fact]
            public void WorldBossScreenOpensFromTheMapsBossButton()
            {
                Tap("_worldBossButton");

                Assert.True(_game.RunUntil(() => Get<INavigationService>().Navigator.GetCurrent() is WorldBossView));
                Assert.True(_game.RunUntil(() => UnityEngine.Object.FindObjectOfType<Minonix.Client.Gui.Views.WorldBoss.StartBoss.BossStartView>() != null));
            }

            [Fact]
            public void MailboxOpensFromTheMapAndItsRewardIsTaken()
            {
                var gems = App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Gems);
                lock (_game.Server.State)
                    Me.Rewards.Add(new PromoRewardInfo { RewardId = ObjectId.NewObjectId(), Identifier = "WELCOME", Items = new List<GameItem> { new GemsGameItem { Amount = 10 } } });

                Tap("_mailBoxButton");
                var views = Get<IViewManager>();
                Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("MailBoxPopup")
                    && ((MailBoxPopup)views.GetView("MailBoxPopup")).MailBoxList.Items.Any(i => i.MailBoxVo.Type == MailBoxType.PromoGiftGems)));
                Tap("MailBoxItem(Clone)/_tk2dUiItemBtn");
                Assert.True(_game.RunUntil(() => Me.Rewards.Count == 0));
                // The gift flies into the bag, which then shows the reward; its claim button takes it.
                Assert.True(_game.RunUntil(() => { Host.Scenes.Tap("_bagGift/_claimBtn"); return App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Gems) == gems + 10; }));
            }
        }

        /// <summary>Job 29 as a player without a clan finds one: the map's clan button lists the open clans, a row touched shows its info, where it is joined.</summary>
        public class ClanRow : ClanGame, IClassFixture<MapPlayer>
        {
            public ClanRow(MapPlayer game) : base(game)
            {
            }

            [Fact]
            public void AnOpenClansRowIsTouchedAndTheClanJoined()
            {
                var leader = new OtherPlayer(_game);
                Assert.IsType<CreateClanSuccess>(leader.Ask(new CreateClan { Title = "Clan " + _game.Server.State.Clans.Count, Logo = new ClanLogoInfo(), EntryType = ClanEntry.Opened, MinEntryLevel = 1 }));
                var theirs = _game.Server.State.Clans.Values.Single(c => c.Members.ContainsKey(leader.Id));
                var views = Get<IViewManager>();
                views.CloseAllViews(true);
                _game.RunFrames(5);

                Assert.True(Host.Scenes.Tap("ClanButton/_uiItem"));
                ClanItem row = null;
                Assert.True(_game.RunUntil(() => (row = UnityEngine.Object.FindObjectsOfType<ClanItem>().FirstOrDefault(i => i.ClanInfo != null && i.ClanInfo.Id == theirs.Id)) != null));
                // The finger on the row, lifted again.
                var point = UnityEngine.Camera.main.WorldToScreenPoint(row.GetComponent<UnityEngine.Collider>().bounds.center);
                Host.Scenes.Press(point.x, point.y);
                _game.RunFrames(2);
                Host.Scenes.Release();
                Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("ClanInfoPopup")));
                Assert.True(_game.RunUntil(() => Host.Scenes.Tap("ClanInfoPopup(Clone)/_btn")));

                Assert.True(_game.RunUntil(() => App.ClanInfo != null && App.ClanInfo.Id == theirs.Id && theirs.Members.ContainsKey(Me.Id)));
                Assert.True(_game.RunUntil(() => leader.Got<JoinClanNotification>() != null));
                var screens = Get<INavigationService>();
                screens.Navigate(screens.GetScreen<Minonix.Client.Gui.Views.Screens.MapScreenView>());
            }
        }

        /// <summary>The rules the jobs rest on, as the client has them; no started game.</summary>
        public class Rules
        {
            private static AttackReward Attack(int id, string identifier, params int[] chests)
            {
                var reward = new AttackReward { Id = id, Identifier = identifier, Chests = new List<AttackRewardChest>() };
                foreach (var min in chests)
                    reward.Chests.Add(new AttackRewardChest { Identifier = "c" + min, MinDamage = min });
                return reward;
            }

            private static ClientBossSettings WorldBoss()
            {
                return new ClientBossSettings(new Motor.Model.Settings.BossSettings
                {
                    RarityDamageFactors = new List<RarityDamageFactor> { new RarityDamageFactor { Rarity = 1, UnitFactor = 5, SpellFactor = 7 } },
                    // Listed out of Id order: the lower Id is asked first.
                    AttackRewards = new List<AttackReward> { Attack(2, "late", 0), Attack(1, "early", 10, 100) },
                    DefeatRewards = new List<DefeatReward>
                    {
                        new DefeatReward { Id = 3, Identifier = "gold", MinTotalDamage = 1000 },
                        new DefeatReward { Id = 2, Identifier = "silver", MinTotalDamage = 500 },
                        new DefeatReward { Id = 1, Identifier = "bronze", MinTotalDamage = 100 }
                    }
                });
            }

            [Fact]
            public void OnlyHigherRightsKickAndOnlyTheLeaderAdministers()
            {
                Assert.True(ClanRights.Leader.CanKick(ClanRights.Officer));
                Assert.True(ClanRights.Officer.CanKick(ClanRights.Member));
                Assert.False(ClanRights.Officer.CanKick(ClanRights.Officer));
                Assert.False(ClanRights.Officer.CanKick(ClanRights.Leader));
                Assert.False(ClanRights.Member.CanKick(ClanRights.Member));
                Assert.True(ClanRights.Leader.CanAdmin());
                Assert.False(ClanRights.Officer.CanAdmin());
                Assert.True(ClanRights.Officer.CanOpenBoss());
                Assert.False(ClanRights.Member.CanOpenBoss());
            }

            [Fact]
            public void WorldBossUnitDamageGrowsWithLevelAndSpellDamageByRarityOnly()
            {
                var boss = WorldBoss();

                Assert.Equal(100, boss.GetUnitDamage(1, 20));
                Assert.Equal(5, boss.GetUnitDamage(1, 1));
                Assert.Equal(0, boss.GetUnitDamage(2, 20));
                Assert.Equal(7, boss.GetSpellDamage(1));
                Assert.Equal(0, boss.GetSpellDamage(2));
            }

            [Fact]
            public void LeagueFollowsTotalDamage()
            {
                var boss = WorldBoss();

                Assert.Equal("gold", boss.GetIdentifierByScore(1500));
                Assert.Equal("gold", boss.GetIdentifierByScore(1000));
                Assert.Equal("silver", boss.GetIdentifierByScore(700));
                Assert.Equal("bronze", boss.GetIdentifierByScore(100));
                Assert.Equal("bronze", boss.GetIdentifierByScore(-5));
                Assert.Equal("silver", boss.GetLeagueReward(2).Identifier);
                Assert.Equal("gold", boss.GetLeagueReward(9).Identifier);
            }

            [Fact]
            public void ChestFollowsTheDamageOfOneAttack()
            {
                var boss = WorldBoss();

                Assert.Equal("early.c10", boss.GetAttackChestId(50));
                Assert.Equal("early.c100", boss.GetAttackChestId(250));
                Assert.Equal("late.c0", boss.GetAttackChestId(5));
                Assert.Equal("early", boss.GetAttackIdentifierByScore(250));
            }
        }
    }
}
