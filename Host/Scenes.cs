// The start: does Unity's part and no more. It makes the root objects of the scene that the code
// loads by name (the tree holds no scenes) and taps the objects a user names.
using System;
using System.Linq;
using Assets.Scripts.Gui;
using Minonix.Client.Authorization;
using Minonix.Client.Battle;
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Gui;
using Minonix.Client.Gui.Services;
using Minonix.Client.Network;
using Minonix.Client.Scene.BossFight;
using Minonix.Client.SocialNetwork;
using Scripts.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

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
            SceneManager.LoadScene(Names[0]);
        }

        public static void MakeRoots(string scene)
        {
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
                    EngineLoop.CreateRoot("MapSceneController", typeof(MapSceneController));
                    break;
                case "Battle":
                    EngineLoop.CreateRoot("BattleGame", typeof(BattleGame));
                    break;
                case "BossFight":
                    EngineLoop.CreateRoot("BossFightSceneController", typeof(BossFightSceneController));
                    break;
            }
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
        /// Taps the first active object of that name: its tk2dUIItem, Button or Toggle.
        /// </summary>
        public static bool Tap(string name)
        {
            var target = EngineLoop.SceneObjects().FirstOrDefault(x => x.activeInHierarchy && x.name == name
                && (x.GetComponent<tk2dUIItem>() != null || x.GetComponent<Button>() != null || x.GetComponent<Toggle>() != null));
            if (target == null)
            {
                return false;
            }

            var item = target.GetComponent<tk2dUIItem>();
            var button = target.GetComponent<Button>();
            var toggle = target.GetComponent<Toggle>();
            if (item != null) item.SimulateClick();
            else if (button != null) button.onClick.Invoke();
            else toggle.isOn = !toggle.isOn;
            return true;
        }
    }
}
