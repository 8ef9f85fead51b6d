// The start: does Unity's part and no more. It makes the root objects of the scene that the code
// loads by name (the tree holds no scenes); Touch.cs takes the user's touches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Braredex.Console;
using Assets.Scripts.Tutorials;
using Assets.Scripts.Tutorials.PvpTutorial;
using Assets.Scripts.Tutorials.Session3.Battle.Steps;
using Assets.Scripts.Gui;
using Gui.Views.Screens.Chat;
using Minonix.Client.Authorization;
using Minonix.Client.Battle;
using Minonix.Client.Battle.Card;
using Minonix.Client.Battle.Game;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views;
using Minonix.Client.Gui.Views.ClanBadges;
using Minonix.Client.Gui.Views.Hud;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.New.DropAreas;
using Minonix.Client.Gui.Views.New.Obelisk;
using Minonix.Client.Gui.Views.New.Obelisk.Result;
using Minonix.Client.Gui.Views.Popup;
using Minonix.Client.Gui.Views.Popup.BattleEndPopup;
using Minonix.Client.Gui.Views.Popup.BattleEndPopup.Loose;
using Minonix.Client.Gui.Views.Popup.BattleEndPopup.Win;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Gui.Views.Screens.Clans;
using Minonix.Client.Gui.Views.Screens.Clans.ClanInfo;
using Minonix.Client.Gui.Views.Screens.Clans.ClanRaids;
using Minonix.Client.Gui.Views.Screens.Pvp;
using Minonix.Client.Gui.Views.Screens.Pvp.Leaderboard;
using Minonix.Client.Gui.Views.Screens.SelectChampion;
using Minonix.Client.Gui.Views.Screens.Settings;
using Minonix.Client.Gui.Views.SelectChampion;
using Minonix.Client.Gui.Views.WorldBoss.StartBoss;
using Minonix.Client.Gui.Widgets;
using Minonix.Client.Map;
using Minonix.Client.Network;
using Minonix.Client.Notifications.NewsNotification;
using Minonix.Client.Scene;
using Minonix.Client.Scene.BossFight;
using Minonix.Client.SocialNetwork;
using Scripts.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        public static readonly string[] Names = { "Auth", "First", "Map", "Battle", "BossFight" };

        /// <summary>
        /// Sets the engine stand-in to ask for scene roots here, and loads the first scene, "Auth".
        /// </summary>
        public static void Start()
        {
            SceneManager.SceneNames.Clear();
            SceneManager.SceneNames.AddRange(Names);
            SceneManager.SceneRootsFactory = MakeRoots;
            AddPrefabs();
            SceneManager.LoadScene(Names[0]);
        }

        public static void MakeRoots(string scene)
        {
            // Each scene has its camera, the tk2d one that the views ask for, in front of the views' layers (a system popup stands at -60).
            var camera = EngineLoop.CreateRoot("Main Camera", typeof(Camera), typeof(tk2dCamera));
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 0f, -100f);
            LeaveTutorials();
            switch (scene)
            {
                case "Auth":
                    EngineLoop.CreateRoot("ViewManager", typeof(ViewManager));
                    EngineLoop.CreateRoot("EnergyRefiller", typeof(EnergyRefiller));
                    EngineLoop.CreateRoot("GuiBootstrap", typeof(GuiBootstrap));
                    EngineLoop.CreateRoot("SocialBootstrap", typeof(SocialBootstrap));
                    EngineLoop.CreateRoot("AuthBootstrap", typeof(AuthBootstrap));
                    EngineLoop.CreateRoot("AppInit", typeof(AppInit));
                    EngineLoop.CreateRoot("PingSingleton", typeof(PingSingleton));
                    break;
                case "First":
                    EngineLoop.CreateRoot("SplashScreen", typeof(SplashScreen));
                    EngineLoop.CreateRoot("DebugModeToggle", typeof(Toggle), typeof(SplashScreen).Assembly.GetType("Minonix.Client.Gui.DebugModeToggle"));
                    break;
                case "Map":
                    EngineLoop.CreateRoot("ScreenBase", typeof(ScreenBaseHelper));
                    // Each quest's island on the world map, which the find-it popups show with their missions' markers.
                    var campaigns = App.Instance.Settings.CampaignSettings;
                    foreach (var quest in campaigns.Quests.Values)
                        Island(Resources.Load<WorldMapQuest>(string.Format("WorldMap/Campaign_{0}/Quests/Quest_{1}.prefab", campaigns.GetCampaignByQuestId(quest.Id).Identifier, quest.Order + 1)), "_background");
                    EngineLoop.CreateRoot("MapSceneController", typeof(MapSceneController));
                    EngineLoop.CreateRoot("MapTutorials", typeof(MapTutorialsMaker));
                    // The back key's listener, which the map's screens and popups hear.
                    EngineLoop.CreateRoot("EventController", typeof(EventController));
                    break;
                case "Battle":
                    BattleTutorials(EngineLoop.CreateRoot("BattleGame", BattleValues, typeof(BattleGameView), typeof(BattleGame)).GetComponent<BattleGame>());
                    MissionTutorials();
                    // The back key's listener, which the battle view's pause hears.
                    EngineLoop.CreateRoot("EventController", typeof(EventController));
                    break;
                case "BossFight":
                    EngineLoop.CreateRoot("BossFightSceneController", typeof(BossFightSceneController));
                    break;
            }
        }

        /// <summary>
        /// The battle scene's tutorial service and its PvP battle tutorial: once the loader hides, it plays its
        /// dialogue (7 frames, as its steps count them), shows the units and the timer, then starts the tutorial battle
        /// (PvpBattleStep) and waits for the win (PvpWaitWinStep).
        /// </summary>
        private static void BattleTutorials(BattleGame battle)
        {
            var dialogue = "Dialogues/PvpBattle";
            Resources.Load<Dialogue>(dialogue).Frames = Enumerable.Range(0, 7).Select(i => new Dialogue.Frame { Character = Character.TheOldGuide }).ToList();
            var go = new GameObject("PvpBattleTutorial");
            go.SetActive(false);
            var tutorial = go.AddComponent<PvpBattleTutorial>();
            SetField(tutorial, "_disableUiItems", new tk2dUIItem[0]);
            var dialogueStep = go.AddComponent<StartDialogStep>();
            SetField(dialogueStep, "DialoguePath", dialogue);
            var battleStep = go.AddComponent<PvpBattleStep>();
            SetField(battleStep, "_battleGame", battle);
            SetField(battleStep, "_battleField", battle.BattleField);
            SetField(battleStep, "_timer", battle.GetComponent<BattleGameView>().Timer);
            foreach (var step in new BaseTutorialStep[] { go.AddComponent<StartBattleStep>(), dialogueStep, battleStep, go.AddComponent<PvpWaitWinStep>() })
                tutorial.Items.Add(new BaseTutorial.TutorialStepItem { Item = step });
            var service = new GameObject("TutorialService");
            service.SetActive(false);
            service.AddComponent<TutorialService>().Items.Add(new TutorialService.TutorialServiceItem { Item = tutorial, Group = TutorialGroup.PvpTutorial });
            SetField(service.AddComponent<TutorialServiceStarter>(), "_tutorialService", service.GetComponent<TutorialService>());
            go.SetActive(true);
            service.SetActive(true);
        }

        /// <summary>
        /// What the battle scene holds: one battle field, BattleGame's own, which the view shows (the view's blank one goes),
        /// and the scene's camera; the field above the stone board, the player's hand below it and the opponent's at the top
        /// (their anchors take no touch); the board's swap distance (half a cell) and its "Solid" collider in front of the stones, which takes the board's
        /// touches; the cards' put-in point at their lower edge; a box collider on each of the field's cells, on the
        /// "BattleFieldCell" layer that a guardian card's placement looks for; the battle log's strip at the screen's right
        /// edge, hanging from its top (its entries go down from it, it closes upwards and its button keeps to the right edge).
        /// </summary>
        private static void BattleValues(GameObject scene)
        {
            var battle = scene.GetComponent<BattleGame>();
            var view = scene.GetComponent<BattleGameView>();
            Object.DestroyImmediate(((Component)GetField(view, "_battleField")).gameObject);
            SetField(view, "_battleField", battle.BattleField);
            SetField(view, "_camera", Camera.main);
            battle.BattleField.transform.position = new Vector3(0f, 3.2f, 0f);
            var board = (StoneBoardView)GetField(view, "_stoneBoardView");
            board.transform.position = new Vector3(0f, -0.8f, 0f);
            SetField(board, "_swapDistance", 0.5f);
            var cellSize = (Vector2)GetField(board, "_cellSize");
            var solid = new GameObject("Solid").AddComponent<BoxCollider>();
            solid.transform.SetParent(board.transform, false);
            solid.transform.localPosition = new Vector3(0f, 0f, -1f);
            solid.size = new Vector3(board.ColCount * cellSize.x, board.RowCount * cellSize.y, 0.1f);
            foreach (var side in new[] { "_leftPlayerContainer", "_rightPlayerContainer" })
            {
                var container = (PlayerContainer)GetField(view, side);
                container.CardsPosition.position = new Vector3(0f, side == "_leftPlayerContainer" ? -4.3f : 4.3f, 0f);
                Object.DestroyImmediate(container.CardsPosition.GetComponent<Collider>());
                foreach (var card in new[] { GetField(container, "_spellCardPrefab"), GetField(container, "_unitCardPrefab") })
                    ((BaseCardView)card).PutInPoint.localPosition = new Vector3(0f, -0.5f, 0f);
            }
            var cell = (BattlefieldCell)GetField(battle.BattleField, "_cellPrefab");
            Object.DestroyImmediate(cell.GetComponent<Collider>());
            cell.gameObject.AddComponent<BoxCollider>();
            cell.gameObject.layer = LayerMask.NameToLayer("BattleFieldCell");
            Prefab<Minonix.Battle.BattleLog.Tape.TapeView>("DefaultResources/Prefabs/Battle/BattleLog/Tape/TapeView.prefab").transform.position = new Vector3(8.3f, 5f, 0f);
        }

        /// <summary>
        /// What the prefabs carry that the code takes by a type their name doesn't tell: the map's UI (its screens,
        /// the map screen first, whose injection makes the NavigationService that UiComponentsInitializer reads) and
        /// the obelisk draw's detail popups.
        /// </summary>
        public static void AddPrefabs()
        {
            Resources.PrefabComponents["UI/Map"] = new[]
            {
                typeof(MapScreenView), typeof(HUDView), typeof(OrthoCameraController), typeof(MapNavigation), typeof(WindowView),
                typeof(UiComponentsInitializer), typeof(MainMenuBarView), typeof(WorldMap), typeof(PvpScreenView),
                typeof(PvpLeaderboardScreenView), typeof(DeckBuilderScreenView), typeof(UpgradeEvolveScreenView),
                typeof(EvolveSpellScreenView), typeof(SelectChampionScreenView), typeof(ShopScreenView),
                typeof(ObelisksScreenView), typeof(SettingsScreenView), typeof(TabsController), typeof(UpgradeScreen), typeof(EvolveScreen),
                typeof(ClanButton), typeof(ChatButton), typeof(HudSocialNetworkButton)
            };
            Resources.PrefabComponents["ObeliskGuardianDetails"] = new[] { typeof(GuardianCardDetails) };
            Resources.PrefabComponents["ObeliskArtifactDetails"] = new[] { typeof(ArtifactCardDetails) };
            Resources.PrefabComponents["ObeliskSpellDetails"] = new[] { typeof(ArtifactCardDetails).Assembly.GetType("Minonix.Client.Gui.Views.New.Obelisk.Result.SpellCardDetails") };
            Resources.PrefabComponents["Prefabs/Console/Console"] = new[] { typeof(TopButtonsPanel), typeof(ConsoleUI) };
            AddPrefabValues();
        }

        /// <summary>
        /// What the prefabs hold that the engine can't guess, set on the one copy of the prefab that its path loads:
        /// the kind of each battle result content, the PvE win's buttons, the pause window (no close button), the number the
        /// HUD's energy label starts with and its buttons' kinds, the map's upgrade/evolve tabs and the deck builder's links
        /// between its decks and pools.
        /// </summary>
        private static void AddPrefabValues()
        {
            const string battleEnd = "DefaultResources/Prefabs/Battle/BattleEnd/";
            var pveWin = Prefab<PveWinContent>(battleEnd + "PveWinContent.prefab");
            SetField(pveWin, "_battleEndContentType", BattleEndContentType.PveWin);
            // The win's buttons show (and take taps) once its rewards are shown.
            var buttons = (GameObject)GetField(pveWin, "_btnsGameObject");
            buttons.SetActive(false);
            ((Component)GetField(pveWin, "_continueButton")).transform.parent.parent.SetParent(buttons.transform);
            ((Component)GetField(pveWin, "_replayButton")).transform.parent.parent.SetParent(buttons.transform);
            SetField(Prefab<PveLooseContent>(battleEnd + "PveLooseContent.prefab"), "_battleEndContentType", BattleEndContentType.PveLoose);
            SetField(Prefab<PvpWinContent>(battleEnd + "PvpWinContent.prefab"), "_battleEndContentType", BattleEndContentType.PvpWin);
            SetField(Prefab<PvpLooseContent>(battleEnd + "PvpLooseContent.prefab"), "_battleEndContentType", BattleEndContentType.PvpLoose);
            SetField(Prefab<SpecialMissionWinContent>(battleEnd + "SpecialMissionWinContent.prefab"), "_battleEndContentType", BattleEndContentType.SpecialBattleWin);
            // The battle's pause window is left by its own buttons and the back key, which let the battle go on: it has no
            // close button (hidden).
            var pause = Prefab<Minonix.Client.Gui.Views.Popup.PausePopup.PauseWindow>("UI/Popups/PauseWindow.prefab");
            ((Component)GetField(pause, "_closeButton")).transform.parent.parent.gameObject.SetActive(false);
            var map = Prefab<GameObject>("UI/Map.prefab");
            // The map's HUD, and the window's own that the other screens show (the window hidden until then) while
            // the map's is hidden.
            var window = map.GetComponentInChildren<WindowView>(true);
            window.gameObject.SetActive(false);
            var mapHud = map.GetComponentInChildren<HUDView>(true);
            var windowHud = map.transform.Find("_hud").GetComponent<HUDView>();
            windowHud.transform.SetParent(window.transform);
            SetField(window, "_hud", windowHud);
            foreach (var hud in new[] { mapHud, windowHud })
            {
                ((Text)GetField(GetField(hud, "_energyButton"), "_count")).text = "0";
                SetField(GetField(hud, "_energyButton"), "_maxLivesKey", LocalizedTextKey.MaxEnergyPopupTitle);
                SetField(GetField(hud, "_dustButton"), "HudButtonType", HudButtonType.Dust);
                SetField(GetField(hud, "_diamondsButton"), "HudButtonType", HudButtonType.Gem);
                SetField(GetField(hud, "_coinsButton"), "HudButtonType", HudButtonType.Coin);
            }

            // The map's buttons: clans and the mailbox in its social button on the map's HUD, the clan chat (the object
            // the map shows).
            map.GetComponentInChildren<ClanButton>(true).transform.SetParent(mapHud.transform);
            map.GetComponentInChildren<HudSocialNetworkButton>(true).transform.SetParent(mapHud.transform);
            var mapScreen = map.GetComponentInChildren<MapScreenView>(true);
            SetField(mapScreen, "_chatButton", map.GetComponentInChildren<ChatButton>(true).gameObject);
            var social = map.GetComponentInChildren<HudSocialNetworkButton>(true);
            var mailBox = map.transform.Find("_mailBoxButton").GetComponent<MailBoxButton>();
            mailBox.transform.SetParent(social.transform);
            SetField(mailBox, "SocialNetworkButtonType", SocialNetworkButtonType.MailBox);
            SetField(social, "_buttons", new AbstractSocialButton[] { mailBox });

            // The map's "new" badges on its buttons: new cards (guardians and spells) and champions on the decks button, new
            // obelisks on the obelisks button, the clan's news on the clan button.
            var bar = map.GetComponentInChildren<MainMenuBarView>(true);
            var decks = (Component)GetField(bar, "_decksButton");
            mapScreen.NewCardsSubscibers = new[]
            {
                NewBadge<NewsSubscriber>(decks, SubscriberType.TotalCard), NewBadge<NewChampionSubscriber>(decks, SubscriberType.ChampionsType),
                NewBadge<NewsSubscriber>((Component)GetField(bar, "_obelisksButton"), SubscriberType.Obelisks),
                NewBadge<NewsSubscriber>((Component)GetField(map.GetComponentInChildren<ClanButton>(true), "_uiItem"), SubscriberType.Clan)
            };
            // The island under the quest markers, which lie on it in hundredths of its width; it lies behind the screens
            // opened over the map (z 0), so the markers (their icons 2.3 in front of it) lie behind them too.
            var navigation = map.GetComponentInChildren<MapNavigation>(true);
            Island(navigation, "_island");
            navigation.transform.position = new Vector3(0f, 0f, 5f);
            // The world boss screen, built at load at an offset from this object, lies on the screen as the map's other screens.
            map.GetComponentInChildren<UiComponentsInitializer>(true).transform.position = new Vector3(6.79f, -10.23f, 0f);
            // Its start screen's four buttons lie apart on it: battle below the middle, back at the top left, chest info and
            // leaderboard on the right.
            var bossStart = Resources.Load<BossStartView>("UI/View/WorldBoss/BossStartView.prefab");
            string[] bossButtons = { "_battleButton", "_backButton", "_chestInfoButton", "_leaderboardButton" };
            Vector3[] bossPlaces = { new Vector3(0f, -3f, -1f), new Vector3(-7f, 4f, -1f), new Vector3(7f, 1f, -1f), new Vector3(7f, -1f, -1f) };
            for (var i = 0; i < bossButtons.Length; i++)
            {
                ((Component)GetField(bossStart, bossButtons[i])).transform.localPosition = bossPlaces[i];
            }

            // The upgrade/evolve screen's tabs, upgrade first: each toggle button shows its tab.
            var screen = map.GetComponentInChildren<UpgradeEvolveScreenView>(true);
            var controller = map.GetComponentInChildren<TabsController>(true);
            controller.transform.SetParent(screen.transform);
            var tabs = new Component[] { map.GetComponentInChildren<UpgradeScreen>(true), map.GetComponentInChildren<EvolveScreen>(true) };
            foreach (var tab in tabs) tab.transform.SetParent(screen.transform);
            Tabs(controller, (tk2dUIToggleButtonGroup)GetField(screen, "_toggleButtonGroup"), tabs);
            // Its back button goes back (the Android back key clicks it).
            screen.BackButton.gameObject.AddComponent<GoBackButtonTk2dView>();

            // The deck builder's decks and card pools feed each other.
            var builder = map.GetComponentInChildren<DeckBuilderScreenView>(true);
            foreach (var deck in new[] { "_guardiansDeckView", "_spellsDeckView" })
            {
                var settings = GetField(GetField(builder, deck), "_deckViewSettings");
                SetField(settings, "GuardiansCollectionNew", GetField(builder, "_guardiansList"));
                SetField(settings, "SpellsCollection", GetField(builder, "_spellsList"));
                SetField(settings, "ArtifactsCollection", GetField(builder, "_artifactsPoolList"));
            }
            SetField(GetField(builder, "_guardiansList"), "_deck", GetField(builder, "_guardiansDeckView"));
            SetField(GetField(builder, "_spellsList"), "_deck", GetField(builder, "_spellsDeckView"));
            // Its accordion of the decks' parts opens the part of the tab chosen.
            SetField(GetField(builder, "_accordion"), "_toggleButtonGroup", GetField(builder, "_changeTabsView"));
            DeckBuilderValues(map);

            // An obelisk's card wheel: the width of one card.
            var obelisk = GetField(map.GetComponentInChildren<ObelisksListView>(true), "ItemPrefab");
            SetField(GetField(obelisk, "_cardRoulette"), "_itemWidth", 2f);

            // The champion pool drops on the screen's own selector; each selector's slots are drop areas.
            var champions = map.GetComponentInChildren<SelectChampionScreenView>(true);
            Link(GetField(champions, "_championsPoolList"), "_championSelector", (Component)GetField(champions, "_championSelector"));
            foreach (var selector in map.GetComponentsInChildren<ChampionSelector>(true))
            {
                var slot = (ChampionSelectorItem)GetField(selector, "_itemPrefab");
                SetField(slot, "_dropArea", slot.gameObject.AddComponent<SlotDropArea>());
            }
            // The screen's slots a page (a slot wide) apart above the pool, from its left: the tk2d stand-in's area
            // doesn't move its content to the page, so all of them show.
            var area = (tk2dUIScrollableArea)GetField(GetField(champions, "_championSelector"), "_scrollableArea");
            area.BackgroundLayoutItem.SetBounds(new Vector3(0f, -3f, 0f), new Vector3(3f, 0f, 0f));
            area.contentContainer.transform.localPosition = new Vector3(-7.5f, 4.5f, 0f);

            // The clan info's tabs (info, artifact requests, raids) in a layout that the requests' status view joins. The
            // pages wake with the view (their parts join the context), and the group's first selection hides all but the info.
            var info = Prefab<ClanInfoView>("UI/View/Clans/ClanInfoView.prefab");
            info.gameObject.AddComponent<tk2dUILayout>();
            var pages = new[] { (Component)GetField(info, "_clanInfoContent"), (Component)GetField(info, "_clanRequestsContent"), info.transform.Find("_clanRaidsContent").GetComponent<ClanRaidsContent>() };
            Tabs(info.gameObject.AddComponent<TabsController>(), (tk2dUIToggleButtonGroup)GetField(info, "_buttonGroup"), pages);
            foreach (var page in pages) page.gameObject.SetActive(true);

            // The rating's five stars.
            var rating = GetField(Prefab<RateUsPopupView>("UI/Popups/RateUsPopup.prefab"), "_ratingControl");
            var stars = (tk2dUIItem[])GetField(rating, "_stars");
            SetField(rating, "_stars", stars.Concat(new[] { 3, 4 }.Select(i => ((Component)rating).transform.Find("_stars[" + i + "]").GetComponent<tk2dUIItem>())).ToArray());

            // The chat's clan and private panels are the chat view's, each shown by its tab (clan first).
            var chat = Prefab<ChatView>("DefaultResources/Prefabs/UI/Chat/ChatView.prefab");
            Link(GetField(chat, "_clanChatView"), "_chatView", chat);
            Link(GetField(chat, "_privateChatView"), "_chatView", chat);
            Tabs(chat.gameObject.AddComponent<TabsController>(), chat.TabsButtonGroup,
                new[] { (Component)GetField(chat, "_clanChatView"), (Component)GetField(chat, "_privateChatView") });

            // The clan badge screen's pickers: the images in a grid, a colour toggle per icon colour in its group.
            var badge = Prefab<ClanBadgeScreenView>("UI/View/Clans/ClanBadgeScreen.prefab");
            foreach (var picker in new[] { GetField(badge, "_shieldImagePicker"), GetField(badge, "_iconImagePicker") })
                SetField(picker, "_imagesLayout", ((Component)picker).gameObject.AddComponent<GridLayoutGroup>());
            // Its paid change button waits hidden until the design differs from the clan's.
            ((Component)GetField(badge, "_changeButton")).gameObject.SetActive(false);
            var colors = (ToggleGroup)GetField(GetField(badge, "_iconColorPicker"), "_toggleGroup");
            for (var i = 0; i < Badge.IconColors.Length; i++)
                colors.transform.Find("_toggles[" + i + "]").gameObject.AddComponent<Toggle>().group = colors;

            // The loader's tips: those the language has.
            SetField(GetField(GetField(Prefab<SceneLoader>("Prefabs/SceneLoader"), "_doorLoaderView"), "_tipsView"), "_tipIdList", new List<int> { 0, 1, 2 });
        }

        /// <summary>A "new" badge of that kind on the button, shown while the kind has news.</summary>
        private static AbstractSubscriber NewBadge<T>(Component button, SubscriberType type) where T : AbstractSubscriber
        {
            var badge = button.transform.Find("New" + type).gameObject.AddComponent<T>();
            Object.DestroyImmediate(badge.GetComponent<Collider>());
            SetField(badge, "SubscriberType", type);
            return badge;
        }

        /// <summary>The island background in that field: 4 wide and high.</summary>
        private static void Island(object owner, string name)
        {
            var island = GetField(owner, name);
            var background = island as SpriteRenderer ?? ((Island)island).Background;
            background.sprite = new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(4f, 4f, 0f)) };
        }

        /// <summary>Each toggle button of the group shows its page (hidden until then).</summary>
        private static void Tabs(TabsController controller, tk2dUIToggleButtonGroup group, Component[] pages)
        {
            SetField(controller, "_buttonGroup", group);
            var contents = Array.CreateInstance(Field(controller, "_tabContents").FieldType.GetElementType(), pages.Length);
            for (var i = 0; i < pages.Length; i++)
            {
                pages[i].gameObject.SetActive(false);
                var content = Activator.CreateInstance(contents.GetType().GetElementType());
                SetField(content, "TabButton", group.ToggleBtns[i]);
                SetField(content, "Content", pages[i].gameObject);
                contents.SetValue(content, i);
            }
            SetField(controller, "_tabContents", contents);
        }

        /// <summary>Sets the field to the part that the prefab links there, in place of the blank one (hidden).</summary>
        private static void Link(object target, string name, Component part)
        {
            ((Component)GetField(target, name)).transform.parent.parent.gameObject.SetActive(false);
            SetField(target, name, part);
        }

        private static T Prefab<T>(string path) where T : Object
        {
            var prefab = Resources.Load<T>(path);
            (prefab as GameObject ?? (prefab as Component).gameObject).name = Path.GetFileNameWithoutExtension(path);
            return prefab;
        }

        private static FieldInfo Field(object target, string name)
        {
            for (var type = target.GetType(); ; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null) return field;
            }
        }

        private static object GetField(object target, string name)
        {
            return Field(target, name).GetValue(target);
        }

        private static void SetField(object target, string name, object value)
        {
            Field(target, name).SetValue(target, value);
        }
    }
}
