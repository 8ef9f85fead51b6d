using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Assets.Scripts.Tutorials;
using GameServer;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Core.MonoBehaviourEvents;
using Minonix.Client.Gui;
using Minonix.Client.Gui.Services;
using Minonix.Client.Scene;
using Motor.Protocol.Messages;
using Network.Chat;
using strange.extensions.injector.api;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Client.Tests
{
    /// <summary>
    /// The tests that need the started program share one: the program's App is a single instance
    /// in a process.
    /// </summary>
    [Xunit.CollectionDefinition("Started game")]
    public class StartedGameCollection : Xunit.ICollectionFixture<StartedGame>
    {
    }

    /// <summary>
    /// The GameServer stand-in on free ports and the program from its Host start, run on the engine
    /// stand-in until the map is up, as a new guest whose profile the server makes: a returning
    /// player's, with the tutorials done.
    /// </summary>
    public class StartedGame : IDisposable
    {
        public StartedGame() : this(Returning)
        {
        }

        /// <summary>
        /// A returning player's profile: the tutorials done, past the tutorial battles with guardians of its own.
        /// </summary>
        protected static void Returning(UserProfile profile)
        {
            profile.TutorialProgress = string.Join(",", Enum.GetValues(typeof(TutorialGroup)).Cast<int>());
            profile.TutorialCompleted = true;
            profile.Units = new[] { 1, 2, 4 }.Select(id => new UserUnit { BaseId = id, Evolve = 1, Level = 1 }).ToList();
        }

        /// <summary>
        /// A game whose player's profile the server makes from its start profile shaped so.
        /// </summary>
        protected StartedGame(Action<UserProfile> startProfile)
        {
            // A new start as in a new process: the program's App is a single instance per process.
            typeof(App).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(HeroesAssetManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // So is the chat client: unconnected, with no callbacks of an earlier game, and heard by
            // the new frame loop's event manager (it subscribes itself once, when first made).
            var chat = ChatClient.Instance;
            chat.Dispose();
            chat.OnSuccess = null;
            chat.OnClosed = null;
            chat.OnFail = null;
            EngineLoop.Reset();
            // So are the battle units' static events: the battle field of an earlier game, forgotten with it, hears none of
            // this game's units.
            foreach (var field in typeof(UnitController).GetFields(BindingFlags.NonPublic | BindingFlags.Static).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
                field.SetValue(null, null);
            MonoBehaviourEventManager.Instance.Subscribe(chat);
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "client-tests-" + Guid.NewGuid().ToString("N"));
            PlayerPrefs.DeleteAll();
            Server = new StandInServer();
            // The guest's profile, and any other this server makes, from the start profile shaped so.
            startProfile(Server.State.Data.StartProfile);
            Server.Start();
            if (BeforeStart != null) BeforeStart(Server);
            Environment.SetEnvironmentVariable("GAME_ENDPOINTS_URL", Server.EndpointsUrl);
            Environment.SetEnvironmentVariable("GAME_LOGGER_ENDPOINT", Server.LoggerEndpoint);

            Host.Scenes.Start();
            if ((BeforeConsent != null && !RunUntil(() => Host.Scenes.Tap(BeforeConsent), 60)) ||
                !RunUntil(() => Host.Scenes.Tap("_agreeButton"), 60) ||
                !RunUntil(() => SceneManager.GetActiveScene().name == "Map" && !SceneLoader.Instance.IsVisible, 120))
            {
                throw new TimeoutException("The program did not reach the map.");
            }
            App = Injector.GetInstance<IApp>();
            // What the map shows a returning player first (the day's reward) is put away: the jobs start from the map.
            var views = Injector.GetInstance<IViewManager>();
            RunUntil(() => views.GetCountViews() > 0, 5);
            views.CloseAllViews(true);
        }

        /// <summary>When set, is given the new server before the program starts (e.g. a returning player's profile).</summary>
        public static Action<StandInServer> BeforeStart;

        /// <summary>When set, what the start taps before the consent (e.g. the Android start's account picker).</summary>
        public static string BeforeConsent;

        public StandInServer Server { get; private set; }

        public IApp App { get; private set; }

        public IInjectionBinder Injector
        {
            get { return GuiBootstrap.Instance.GuiContext.injectionBinder; }
        }

        public void RunFrames(int count)
        {
            for (var i = 0; i < count; i++)
            {
                EngineLoop.RunFrame();
                Thread.Sleep(5);
            }
        }

        public bool RunUntil(Func<bool> condition, double seconds = 20)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                if (condition())
                {
                    return true;
                }
                EngineLoop.RunFrame();
                Thread.Sleep(5);
            }
            return condition();
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            Server.Dispose();
        }
    }
}
