// The start: does Unity's part and no more. It makes the root objects of the scene that the code
// loads by name (the tree holds no scenes) and taps the objects a user names.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Braredex.Console;
using Assets.Scripts.Gui;
using Minonix.Client.Authorization;
using Minonix.Client.Battle;
using Minonix.Client.Battle.Game;
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Gui;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Hud;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.New.Obelisk.Result;
using Minonix.Client.Gui.Views.Popup.BattleEndPopup;
using Minonix.Client.Gui.Views.Popup.BattleEndPopup.Loose;
using Minonix.Client.Gui.Views.Popup.BattleEndPopup.Win;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Gui.Views.Screens.Pvp;
using Minonix.Client.Gui.Views.Screens.Pvp.Leaderboard;
using Minonix.Client.Gui.Views.Screens.SelectChampion;
using Minonix.Client.Gui.Views.Screens.Settings;
using Minonix.Client.Gui.Widgets;
using Minonix.Client.Map;
using Minonix.Client.Network;
using Minonix.Client.Scene.BossFight;
using Minonix.Client.SocialNetwork;
using Scripts.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public static class Scenes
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
            // Each scene has its camera, the tk2d one that the views ask for.
            EngineLoop.CreateRoot("Main Camera", typeof(Camera), typeof(tk2dCamera)).tag = "MainCamera";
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
                    break;
                case "Map":
                    EngineLoop.CreateRoot("ScreenBase", typeof(ScreenBaseHelper));
                    EngineLoop.CreateRoot("MapSceneController", typeof(MapSceneController));
                    break;
                case "Battle":
                    EngineLoop.CreateRoot("BattleGame", typeof(BattleGameView), typeof(BattleGame));
                    break;
                case "BossFight":
                    EngineLoop.CreateRoot("BossFightSceneController", typeof(BossFightSceneController));
                    break;
            }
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
                typeof(ObelisksScreenView), typeof(SettingsScreenView)
            };
            Resources.PrefabComponents["ObeliskGuardianDetails"] = new[] { typeof(GuardianCardDetails) };
            Resources.PrefabComponents["ObeliskArtifactDetails"] = new[] { typeof(ArtifactCardDetails) };
            Resources.PrefabComponents["ObeliskSpellDetails"] = new[] { typeof(ArtifactCardDetails).Assembly.GetType("Minonix.Client.Gui.Views.New.Obelisk.Result.SpellCardDetails") };
            Resources.PrefabComponents["Prefabs/Console/Console"] = new[] { typeof(TopButtonsPanel), typeof(ConsoleUI) };
            AddPrefabValues();
        }

        /// <summary>
        /// What the prefabs hold that the engine can't guess, set on the one copy of the prefab that its path loads:
        /// the kind of each battle result content, and the number the HUD's energy label starts with.
        /// </summary>
        private static void AddPrefabValues()
        {
            const string battleEnd = "DefaultResources/Prefabs/Battle/BattleEnd/";
            SetField(Prefab<PveWinContent>(battleEnd + "PveWinContent.prefab"), "_battleEndContentType", BattleEndContentType.PveWin);
            SetField(Prefab<PveLooseContent>(battleEnd + "PveLooseContent.prefab"), "_battleEndContentType", BattleEndContentType.PveLoose);
            SetField(Prefab<PvpWinContent>(battleEnd + "PvpWinContent.prefab"), "_battleEndContentType", BattleEndContentType.PvpWin);
            SetField(Prefab<PvpLooseContent>(battleEnd + "PvpLooseContent.prefab"), "_battleEndContentType", BattleEndContentType.PvpLoose);
            SetField(Prefab<SpecialMissionWinContent>(battleEnd + "SpecialMissionWinContent.prefab"), "_battleEndContentType", BattleEndContentType.SpecialBattleWin);
            var hud = Prefab<GameObject>("UI/Map.prefab").GetComponentInChildren<HUDView>(true);
            ((Text)GetField(GetField(hud, "_energyButton"), "_count")).text = "0";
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

        /// <summary>
        /// The names of the active objects that a touch can reach.
        /// </summary>
        public static string[] Tappable()
        {
            return EngineLoop.SceneObjects()
                .Where(x => x.activeInHierarchy && (x.GetComponent<tk2dUIItem>() != null
                    || x.GetComponent<Button>() != null || x.GetComponent<Toggle>() != null))
                .Select(x => x.name).Distinct().ToArray();
        }

        /// <summary>
        /// Taps the first active object of that name, one in a popup (under the ViewManager, drawn above the
        /// screens) before one of the screens: its tk2dUIItem, Button or Toggle.
        /// </summary>
        public static bool Tap(string name)
        {
            var target = EngineLoop.SceneObjects().Where(x => x.activeInHierarchy && x.name == name
                && (x.GetComponent<tk2dUIItem>() != null || x.GetComponent<Button>() != null || x.GetComponent<Toggle>() != null))
                .OrderBy(x => x.transform.root.GetComponent<ViewManager>() == null).FirstOrDefault();
            if (target == null)
            {
                return false;
            }

            var item = target.GetComponent<tk2dUIItem>();
            var button = target.GetComponent<Button>();
            var toggle = target.GetComponent<Toggle>();
            // As in the engine, an exception in a touch handler is logged and the frame goes on.
            try
            {
                if (item != null) item.SimulateClick();
                else if (button != null) button.onClick.Invoke();
                else toggle.isOn = !toggle.isOn;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }
    }
}
