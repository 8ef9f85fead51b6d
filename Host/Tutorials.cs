// The scenes' tutorials, which the scenes' prefabs hold in the game (the tree holds no scenes): each scene's
// TutorialService with one item per TutorialGroup whose steps act there, in TutorialGroup order, and each step
// given the views and values it points at.
using System;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Tutorials;
using Minonix.Client.Battle;
using Minonix.Client.Battle.Game;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Common;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Animation;
using Minonix.Client.Gui.Views.ChestReward;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Gui.Views.Screens.Pvp;
using Minonix.Client.Gui.Widgets;
using Minonix.Client.Hints.Finger;
using Minonix.Client.Map;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        private const string Session1 = "Assets.Scripts.Tutorials.Session1.";
        private const string Session3 = "Assets.Scripts.Tutorials.Session3.";
        private const string ReplayMission = "Assets.Scripts.Tutorials.ReplayMission.";

        /// <summary>
        /// The first and second missions' battle tutorials, before the PvP one in the battle scene's service. Each
        /// guides the player's first swaps on its board (FieldConfig1, FieldConfig2) to charge the cards in hand, has
        /// them played, then waits for the win, whose step saves the mission's tutorial group.
        /// </summary>
        private static void MissionTutorials()
        {
            TutorialPrefabs(true);
            // The tutorial lifts what it shows in front of its background (down to z -30, the card to play): the battle's
            // camera stands in front of that.
            Camera.main.transform.position = new Vector3(0f, 0f, -100f);
            var battle = Object.FindObjectOfType<BattleGame>();
            var view = battle.GetComponent<BattleGameView>();
            var board = (StoneBoardView)view.StoneBoardView;
            var center = battle.BattleField.transform;
            // A stone the tutorial lifts in front of the board is drawn only: the board's Solid collider takes the finger.
            foreach (var collider in board.GetComponentsInChildren<StoneView>(true).SelectMany(x => x.GetComponentsInChildren<Collider>(true)))
            {
                collider.enabled = false;
            }
            // The hand's charge spheres, which the tutorials' pointer and the hints' finger point at, sit on its cards (drawn only).
            var spheres = view.LeftPlayerContainer.ChargeSpherePanel;
            spheres.transform.position = view.LeftPlayerContainer.CardsPosition.position;
            foreach (var collider in spheres.GetComponentsInChildren<Collider>(true).Concat(((Component)GetField(spheres, "_spherePrefab")).GetComponentsInChildren<Collider>(true)))
            {
                collider.enabled = false;
            }
            Func<int, int, int, int, Func<GameObject, BaseTutorialStep>> match = (x1, y1, x2, y2) => Step(Session3 + "Battle.Steps.MatchSpheresStep",
                "_stoneBoardView", board, "_spherePosition1", new Vector2(x1, y1), "_spherePosition2", new Vector2(x2, y2),
                "_showDialog", true, "_playNextDialog", true, "_highlightSpheres", new Vector2[0]);
            Func<int, int, Func<GameObject, BaseTutorialStep>> guardian = (baseId, cell) => Step(Session3 + "Battle.Steps.UseGuardianCardStep",
                "_battleField", battle.BattleField, "_sphereFieldClassic", board, "_centerPositionTransform", center,
                "_target", cell, "_withDialog", true, "_guardianBaseId", baseId);

            Frames("Dialogues/01_Battle", 7);
            var first = Tutorial(Session1 + "Battle.SessionOneBattleTutorial",
                Step(Session3 + "Battle.Steps.StartBattleStep"), Step("StartDialogStep", "DialoguePath", "Dialogues/01_Battle"),
                match(1, 3, 2, 3), guardian(227, 0), match(0, 0, 1, 0), guardian(233, 2),
                Step(Session1 + "Battle.Steps.WaitForWinStep"), Step(Session1 + "Battle.ShowFirstWinStep", "WindowPosition", DialoguePlayer.WindowNpcPosition.Middle));

            Frames("Dialogues/03_Battle", 11);
            var second = Tutorial(Session3 + "Battle.SessionThreeBattleTutorial",
                Step(Session3 + "Battle.Steps.StartBattleStep"), Step("StartDialogStep", "DialoguePath", "Dialogues/03_Battle"),
                match(3, 2, 4, 2), guardian(115, 0), match(2, 4, 3, 4),
                Step(Session3 + "Battle.Steps.UseSpellCardStep", "PlayerContainer", view.LeftPlayerContainer, "_battleField", battle.BattleField,
                    "_centerPositionTransform", center, "_targetIndex", 1, "_withDialog", true, "_spellBaseId", 47),
                Step(Session3 + "Battle.Steps.BeforeGuardianStepDialog"), match(3, 3, 4, 3),
                Step(Session1 + "Battle.Steps.WaitForWinStep"), Step(Session3 + "Battle.Steps.ShowSecondWinStep", "WindowPosition", DialoguePlayer.WindowNpcPosition.Middle));

            Object.FindObjectOfType<TutorialService>().Items.InsertRange(0, new[]
            {
                new TutorialService.TutorialServiceItem { Item = first, Group = TutorialGroup.StartFirstMission },
                new TutorialService.TutorialServiceItem { Item = second, Group = TutorialGroup.StartSecondMission }
            });
            // After the PvP one: the replayed mission's battle (started as a tutorial from the map's replay tutorial) waits
            // for the win, whose step plays its dialogue and saves the group; a loss ends it unsaved.
            Frames("Dialogues/09_02", 1);
            Object.FindObjectOfType<TutorialService>().Items.Add(Item(TutorialGroup.ReplayMission, Tutorial(ReplayMission + "ReplayMissionBattleTutorial",
                "_isSavePoint", false, Step(Session1 + "Battle.Steps.WaitForWinStep"),
                Step(ReplayMission + "ShowWinReplayedMission", "WindowPosition", DialoguePlayer.WindowNpcPosition.Middle))));
        }

        /// <summary>
        /// The map scene's tutorial service, its starter and the tutorials of the campaign's start, made once the map's
        /// UI that their steps point at is up: each begins when the map shows with no popup (StartTutorialStep), and a
        /// save point sends its group when done (the base tutorial's end, EnterToFirstBattle, also CompleteTutorial).
        /// </summary>
        private static void MapTutorials(MapNavigation navigation)
        {
            TutorialPrefabs(false);
            var ui = navigation.transform.root;
            var mapCamera = ui.GetComponentInChildren<OrthoCameraController>(true);
            var worldMap = ui.GetComponentInChildren<WorldMap>(true);
            var start = Step("Assets.Scripts.Tutorials.StartTutorialStep");
            Func<string, int, string, Func<GameObject, BaseTutorialStep>> select = (type, marker, dialogue) => Step(type,
                "_mapNavigation", navigation, "_camera", mapCamera.GetComponent<Camera>(), "_tk2dCamera", Camera.main,
                "_dialogName", dialogue, "_markerIndex", marker);

            Frames("Dialogues/01_01", 3);
            Frames("Dialogues/03_01", 1);
            Frames("Dialogues/04_01", 1);
            Frames("Dialogues/05_01", 1);
            Frames("Dialogues/05_02", 1);
            var items = new[]
            {
                Item(TutorialGroup.SessionOne, Tutorial(Session1 + "Map.SessionOneStartMissionTutorial", "_mapCameraController", mapCamera,
                    start, select(Session1 + "Map.SelectMissionStep", 0, "01_01"), Step(Session1 + "Map.StartFirstMissionStep"))),
                Item(TutorialGroup.SessionThree, Tutorial(Session3 + "Map.SelectQuest.SelectQuestTutorial", "_mapCameraController", mapCamera,
                    start, select("Assets.Scripts.Tutorials.New.SelectMissionStep", 1, "03_01"), Step(Session1 + "Map.StartSecondMissionStep"))),
                Item(TutorialGroup.WorldMap, Tutorial("Assets.Scripts.Tutorials.Session4.WorldMapTutorial", "_mapCameraController", mapCamera,
                    start, Step("Assets.Scripts.Tutorials.Session4.WorldMapStep", "_islandsCarouselView", GetField(worldMap, "_carousel"),
                        "_worldMap", worldMap, "_campId", 0, "_questId", 0, "_dialogueId", "04_01"))),
                Item(TutorialGroup.ChestReward, Tutorial("Assets.Scripts.Tutorials.Session5.ChestRewardTutorial", "_mapCameraController", mapCamera,
                    start, Step("Assets.Scripts.Tutorials.Session5.ChestRewardStep", "_chestView", ui.GetComponentInChildren<ChestView>(true), "_dialogueId", "05_01"))),
                Item(TutorialGroup.EnterToFirstBattle, Tutorial("Assets.Scripts.Tutorials.Session5.EnterToFirstBattleTutorial", "_mapCameraController", mapCamera,
                    start, select("Assets.Scripts.Tutorials.New.SelectMissionStep", 2, "05_02"), Step(Session1 + "Map.StartSecondMissionStep")))
            };
            var service = new GameObject("TutorialService");
            service.SetActive(false);
            SetField(service.AddComponent<TutorialServiceStarter>(), "_tutorialService", service.AddComponent<TutorialService>());
            var collection = CollectionTutorials(ui, mapCamera, service);
            // The deck's, the upgrade's, the evolve's and the deck spells' tutorials are session two's (their dialogues are 02_*),
            // between the first mission and the second: the deck one has the first mission's guardian dragged into the deck's free
            // fourth slot, and the evolve one evolves the guardian the upgrade brought to its level's cap.
            service.GetComponent<TutorialService>().Items.AddRange(items.Take(1).Concat(collection.Take(4)).Concat(items.Skip(1)).Concat(collection.Skip(4)));
            service.GetComponent<TutorialService>().Items.Add(EvolveUnitTutorial(ui, mapCamera));
            service.SetActive(true);
        }

        /// <summary>
        /// The map's tutorials of the collection's features, in TutorialGroup order: the deck (a guardian dragged into it,
        /// its details, on to its upgrade), the upgrade, the evolve, the deck's spells and the obelisk (which the obelisk
        /// button also asks for), then the PvP one.
        /// </summary>
        private static TutorialService.TutorialServiceItem[] CollectionTutorials(Transform ui, OrthoCameraController mapCamera, GameObject service)
        {
            const string Session2 = "Assets.Scripts.Tutorials.Session2.Map.";
            var menu = ui.GetComponentInChildren<MainMenuBarView>(true);
            var builder = ui.GetComponentInChildren<DeckBuilderScreenView>(true);
            var upgradeEvolve = ui.GetComponentInChildren<UpgradeEvolveScreenView>(true);
            var upgrade = ui.GetComponentInChildren<UpgradeScreen>(true);
            var evolve = ui.GetComponentInChildren<EvolveScreen>(true);
            var start = Step("Assets.Scripts.Tutorials.StartTutorialStep");
            Func<Func<GameObject, BaseTutorialStep>> openDeck = () => Step(Session2 + "Deck.OpenDeckBuildingStep", "_openDeckButton", GetField(menu, "_decksButton"));
            Func<bool, Func<GameObject, BaseTutorialStep>> details = toEvolve => Step(Session2 + "Deck.GuardianDetailsStep", "_deckBuilderScreenView", builder,
                "_guardiansPoolList", GetField(builder, "_guardiansList"), "_cardIndex", 0, "_toEvolve", toEvolve);
            // The button goes back itself (the upgrade and evolve screen's back, the menu's map button): the step only waits for it.
            Func<tk2dUIItem, Func<GameObject, BaseTutorialStep>> back = button => Step(Session2 + "Deck.BackScreenStep", "_backButton", button, "_exit", false, "_hideBg", true);
            Frames("Dialogues/02_01", 3);
            Frames("Dialogues/02_03", 10);
            return new[]
            {
                Item(TutorialGroup.DeckGuardian, Tutorial(Session2 + "Deck.DeckTutorial", "_mapCameraController", mapCamera, start, openDeck(),
                    Step(Session2 + "Deck.DragGuardianStep", "_deckBuilderScreenView", builder, "_guardiansPoolList", GetField(builder, "_guardiansList"),
                        "_guardianDeckView", GetField(builder, "_guardiansDeckView")), details(false))),
                Item(TutorialGroup.Upgrade, Tutorial(Session2 + "Upgrade.UpgradeTutorial", "_mapCameraController", mapCamera,
                    "_tutorialServiceStarter", service.GetComponent<TutorialServiceStarter>(),
                    Step(Session2 + "Deck.UpgradeGuardianStep", "_upgradeEvolveScreenView", upgradeEvolve, "_upgradeContent", new Transform[0],
                        "_upgradeDustBar", ((Component)GetField(upgrade, "_dustProgressBar")).transform, "_upgradeButton", GetField(upgrade, "_upgradeButton"),
                        "_upgradeBtnPointer", ((Component)GetField(upgrade, "_upgradeButton")).transform),
                    back(upgradeEvolve.BackButton))),
                Item(TutorialGroup.Evolve, Tutorial(Session2 + "Evolve.EvolveTutorial", "_mapCameraController", mapCamera,
                    "_tutorialServiceStarter", service.GetComponent<TutorialServiceStarter>(), start, openDeck(), details(true),
                    Step(Session2 + "Deck.EvolveGuardianStep", "_evolveContent", new Transform[0], "_materialsForEvolve", ((Component)GetField(evolve, "_cardsForEvolve")).transform,
                        "_evolveButton", ((Component)GetField(evolve, "_evolveButton")).GetComponent<tk2dUIItem>(), "_evolveScreen", evolve),
                    back(upgradeEvolve.BackButton))),
                Item(TutorialGroup.DeckSpell, Tutorial(Session2 + "DeckSpell.DeckSpellTutorial", "_mapCameraController", mapCamera,
                    "_tutorialServiceStarter", service.GetComponent<TutorialServiceStarter>(), start, openDeck(),
                    Step(Session2 + "Deck.OpenSpellsStep", "_spellButton", ((tk2dUIToggleButtonGroup)GetField(builder, "_changeTabsView")).ToggleBtns[1].uiItem,
                        "_spellAccordion", GetField(builder, "_accordion")),
                    back((tk2dUIItem)GetField(menu, "_mapButton")))),
                // It begins on the world map as well, where the claim of the island reward leads once the island's last mission is won.
                Item(TutorialGroup.Obelisk, Tutorial(Session2 + "Obelisks.ObeliskTutorial", "_mapCameraController", mapCamera,
                    "_tutorialService", service.GetComponent<TutorialService>(), Step("Assets.Scripts.Tutorials.StartTutorialStep", "_worldMapTutorial", true),
                    Step(Session2 + "Obelisks.OpenObeliskStep", "_obeliskButton", GetField(menu, "_obelisksButton")),
                    Step(Session2 + "Obelisks.ObeliskStep", "_obelisksScreenView", ui.GetComponentInChildren<ObelisksScreenView>(true), "_backButton", GetField(menu, "_mapButton")))),
                PvpTutorial(ui, mapCamera, service),
                ReplayMissionTutorial(ui, mapCamera, service)
            };
        }

        /// <summary>
        /// The map's PvP tutorial, after the obelisk's once PvP is open: the guide points at the PvP button, shows the PvP
        /// screen's league and chest, then points at its battle button, and a player with no name is asked for one. It is no
        /// save point: the battle that follows is the Battle scene's PvP tutorial, whose win saves the group (PvpWaitWinStep).
        /// </summary>
        private static TutorialService.TutorialServiceItem PvpTutorial(Transform ui, OrthoCameraController mapCamera, GameObject service)
        {
            const string Pvp = "Assets.Scripts.Tutorials.PvpTutorial.";
            var screen = ui.GetComponentInChildren<PvpScreenView>(true);
            // Its steps play five frames: the start's, the PvP button's and the screen's, the league's and the chest's, the
            // battle button's.
            Frames("Dialogues/Pvp", 5);
            var tutorial = Tutorial(Pvp + "PvpTutorial", "_mapCameraController", mapCamera, "_tutorialService", service.GetComponent<TutorialService>(),
                Step("Assets.Scripts.Tutorials.StartTutorialStep"), Step("StartDialogStep", "DialoguePath", "Dialogues/Pvp"),
                Step(Pvp + "OpenPvpStep", "_pvpButton", GetField(ui.GetComponentInChildren<MainMenuBarView>(true), "_pvpButton")),
                Step(Pvp + "PvpScreenViewStep", "_pvpScreenView", screen, "_leagueGameObject", ((Component)GetField(screen, "_leagueSprite")).gameObject,
                    "_chestGameObject", ((Component)GetField(screen, "_pvpChestTransform")).gameObject, "_startPvpButton", GetField(screen, "_battleButton")),
                Step(Pvp + "AskNameStep"));
            SetField(tutorial, "_isSavePoint", false);
            return Item(TutorialGroup.PvpTutorial, tutorial);
        }

        /// <summary>
        /// The map's evolve-unit tutorial, once the replay-mission one is done: the guide shows the tutorial's guardian (its
        /// details, until closed), points at the deck button, at the pool's first card (that guardian) and its details'
        /// Evolve, then at the evolve screen's Evolve: its click saves the group and has the server evolve the player's
        /// guardian, and the evolved card's Continue ends the tutorial.
        /// </summary>
        private static TutorialService.TutorialServiceItem EvolveUnitTutorial(Transform ui, OrthoCameraController mapCamera)
        {
            const string EvolveUnit = "Assets.Scripts.Tutorials.EvolveUnit.";
            var builder = ui.GetComponentInChildren<DeckBuilderScreenView>(true);
            var upgradeEvolve = ui.GetComponentInChildren<UpgradeEvolveScreenView>(true);
            var evolve = ui.GetComponentInChildren<EvolveScreen>(true);
            var evolveButton = (UpgradeEvolveButton)GetField(evolve, "_evolveButton");
            Frames("Dialogues/10_01", 6);
            return Item(TutorialGroup.EvolveUnit, Tutorial(EvolveUnit + "EvolveUnitTutorial", "_mapCameraController", mapCamera,
                Step("Assets.Scripts.Tutorials.StartTutorialStep"), Step(EvolveUnit + "ShowUnitStep"),
                Step(EvolveUnit + "OpenDeckForEvolveStep", "_openDeckButton", GetField(ui.GetComponentInChildren<MainMenuBarView>(true), "_decksButton")),
                Step(EvolveUnit + "GuardiansDetailsForEvolveStep", "_deckBuilderScreenView", builder, "_guardiansPoolList", GetField(builder, "_guardiansList"),
                    "_cardIndex", 0, "_toEvolve", true),
                Step(EvolveUnit + "EvolveUnitStep", "_upgradeEvolveScreenView", upgradeEvolve, "_evolveScreen", evolve, "_evolveContent", new Transform[0],
                    "_evolveButton", evolveButton, "_evovleBtnPointer", evolveButton.transform)));
        }

        /// <summary>
        /// The map's replay-mission tutorial, run back on the map after a lost campaign battle: it points at a won mission
        /// whose second reward holds a guardian the player lacks (through the world map if its quest is another), then in
        /// the mission's popup at the artifact and the guardian it may drop and at Play, which starts it as a tutorial. Not a
        /// save point: the replayed battle's win saves the group (ShowWinReplayedMission), and the battle's tutorial runs
        /// only while the group is unsaved.
        /// </summary>
        private static TutorialService.TutorialServiceItem ReplayMissionTutorial(Transform ui, OrthoCameraController mapCamera, GameObject service)
        {
            var worldMap = ui.GetComponentInChildren<WorldMap>(true);
            Frames("Dialogues/09_01", 4);
            return Item(TutorialGroup.ReplayMission, Tutorial(ReplayMission + "ReplayMissionTutorial", "_mapCameraController", mapCamera,
                "_tutorialService", service.GetComponent<TutorialService>(), "_isSavePoint", false, Step("Assets.Scripts.Tutorials.StartTutorialStep"),
                Step(ReplayMission + "SelectMissionForReplayStep", "_mapNavigation", ui.GetComponentInChildren<MapNavigation>(true),
                    "_camera", mapCamera.GetComponent<Camera>(), "_tk2dCamera", Camera.main, "_dialogName", "09_01",
                    "_islandsCarouselView", GetField(worldMap, "_carousel"), "_worldMap", worldMap),
                Step(ReplayMission + "StartReplayMissionStep")));
        }

        /// <summary>
        /// A scene's tutorial starter is the scene's own: the one of the scene before, kept across the load as the
        /// program's singletons are, goes with that scene's tutorials.
        /// </summary>
        private static void LeaveTutorials()
        {
            var starter = Object.FindObjectOfType<TutorialServiceStarter>();
            if (starter != null)
            {
                Object.DestroyImmediate(starter.gameObject);
            }
        }

        /// <summary>
        /// Makes the map scene's tutorials once the map's UI is up (the scene holds them beside it).
        /// </summary>
        private class MapTutorialsMaker : MonoBehaviour
        {
            private void Update()
            {
                var navigation = FindObjectOfType<MapNavigation>();
                if (navigation != null)
                {
                    Destroy(gameObject);
                    MapTutorials(navigation);
                }
            }
        }

        private static TutorialService.TutorialServiceItem Item(TutorialGroup group, BaseTutorial tutorial)
        {
            return new TutorialService.TutorialServiceItem { Item = tutorial, Group = group };
        }

        /// <summary>
        /// What the tutorials' prefabs hold: the finger that shows a move moves the object it is under, is driven by its
        /// animator (its own part stays disabled, so nothing hides it while it waits for a move to show) and is drawn only
        /// (no collider of its own stops the touch under it), as are the battle hints' finger, the glows and the pointer a step
        /// puts on what it points at, and the block screen's collider is the object the board's touch input lets through, on
        /// the layer "Tutorial" that a guardian's cell choice hits: in a battle it covers the screen just in front of the board's cells
        /// (z -4; a step raises the cell it points at in front of it), so a touch on another cell chooses none; on the map it covers
        /// nothing.
        /// </summary>
        private static void TutorialPrefabs(bool battle)
        {
            Resources.PrefabComponents["Tutorial/AiFinger/AiFinger"] = new[] { typeof(AiFinger) };
            var finger = HeroesAssetManager.Instance.GetAsset<GameObject>("Tutorial/AiFinger/AiFinger.prefab").GetComponentInChildren<AiFinger>(true);
            finger.enabled = false;
            ((Animator)GetField(finger, "_animator")).GetComponent<Collider>().enabled = false;
            foreach (var collider in HeroesAssetManager.Instance.GetAsset<FingerController>("Tutorial/AiFinger/Finger.prefab").GetComponentsInChildren<Collider>(true))
            {
                collider.enabled = false;
            }
            HeroesAssetManager.Instance.GetAsset<GlowAnimation>("Tutorial/BigGlow.prefab").GetComponent<Collider>().enabled = false;
            HeroesAssetManager.Instance.GetAsset<GlowAnimation>("Tutorial/SmallGlow.prefab").GetComponent<Collider>().enabled = false;
            HeroesAssetManager.Instance.GetAsset<PointerAnimation>("Tutorial/PointerArrow.prefab").GetComponent<Collider>().enabled = false;
            var block = (BlockScreen)GetField(HeroesAssetManager.Instance.GetAsset<TutorialBackground>("Tutorial/TutorialBackground.prefab"), "_blockScreen");
            if (block.Collider.name != "TutorialBackground")
            {
                Object.DestroyImmediate(block.Collider);
                var screen = new GameObject("TutorialBackground").AddComponent<BoxCollider>();
                screen.transform.SetParent(block.Background.transform, false);
                screen.transform.localPosition = new Vector3(0f, 0f, -5f);
                screen.gameObject.layer = LayerMask.NameToLayer("Tutorial");
                SetField(block, "_collider", screen);
            }
            block.Collider.size = battle ? new Vector3(20f, 12f, 0.1f) : Vector3.zero;
        }

        /// <summary>
        /// A tutorial of that type with its steps in order, woken once they are all set, as a scene's object is.
        /// </summary>
        private static BaseTutorial Tutorial(string type, params object[] fieldsAndSteps)
        {
            var go = new GameObject(type.Substring(type.LastIndexOf('.') + 1));
            go.SetActive(false);
            var tutorial = (BaseTutorial)go.AddComponent(GameType(type));
            // A map tutorial is a save point: the service sends its group when it is done. A battle tutorial's last step
            // sends its own.
            SetField(tutorial, "_isSavePoint", !(tutorial is BattleTutorial));
            for (var t = tutorial.GetType(); t != typeof(BaseTutorial); t = t.BaseType)
            {
                if (t.GetField("_disableUiItems", BindingFlags.Instance | BindingFlags.NonPublic) != null)
                {
                    SetField(tutorial, "_disableUiItems", new tk2dUIItem[0]);
                }
            }
            var steps = fieldsAndSteps.OfType<Func<GameObject, BaseTutorialStep>>().ToArray();
            var fields = fieldsAndSteps.Take(fieldsAndSteps.Length - steps.Length).ToArray();
            for (var i = 0; i < fields.Length; i += 2)
            {
                SetField(tutorial, (string)fields[i], fields[i + 1]);
            }
            foreach (var step in steps)
            {
                tutorial.Items.Add(new BaseTutorial.TutorialStepItem { Item = step(go) });
            }
            go.SetActive(true);
            return tutorial;
        }

        /// <summary>
        /// A step of that type with its serialized fields, given as name/value pairs.
        /// </summary>
        private static Func<GameObject, BaseTutorialStep> Step(string type, params object[] fields)
        {
            return go =>
            {
                var step = go.AddComponent(GameType(type));
                for (var i = 0; i < fields.Length; i += 2)
                {
                    SetField(step, (string)fields[i], fields[i + 1]);
                }
                return (BaseTutorialStep)step;
            };
        }

        private static Type GameType(string name)
        {
            return typeof(BaseTutorial).Assembly.GetType(name, true);
        }

        /// <summary>
        /// The frames of a dialogue, as many as its steps play.
        /// </summary>
        private static void Frames(string dialogue, int count)
        {
            Resources.Load<Dialogue>(dialogue).Frames = Enumerable.Range(0, count).Select(i => new Dialogue.Frame { Character = Character.TheOldGuide }).ToList();
        }
    }
}
