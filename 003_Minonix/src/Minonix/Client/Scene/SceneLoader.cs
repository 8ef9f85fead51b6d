/*
 * Runs the loading screen between scenes with two state machines that OnUpdate ticks every frame.
 * _stateMachine does the loading work: login, connection, design data and asset bundles.
 * _doorStateMachine plays the visible loader sequence. Most Load methods clear both machines, turn
 * on one of the three loader objects and register each state under the command that leads into it,
 * then start the machines. The door sequence usually shows its loader, waits on the work machine,
 * unloads unused assets, loads the target scene and hides. Its final CompleteState calls
 * OnLoadingFinished, which raises LoadFinished.
 */
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Core.StateMachine;
using Minonix.Client.Scene.Context;
using Minonix.Client.Scene.States;
using Minonix.Client.Scripts.Scene.States;
using Scene;
using Scene.States;
using Scripts.Loading;
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;
using Minonix.Utils.Logger;

namespace Minonix.Client.Scene
{
    [SingletonPrefab("Prefabs/SceneLoader")]
    public sealed class SceneLoader : MonoSingleton<SceneLoader>
    {
        /// <summary>
        /// Scene names are passed straight to LoadSceneState as SceneManager scene names, and Map,
        /// BossFight and Battle are also used as keys for _contexts.
        /// </summary>
        public const string Auth = "Auth";
        public const string First = "First";
        public const string Map = "Map";
        public const string Battle = "Battle";
        public const string BossFight = "BossFight";
        /// <summary>
        /// Root objects of the three loaders. Each flow turns one on and the other two off before
        /// it registers any states.
        /// </summary>
        [SerializeField, UsedImplicitly]
        private GameObject _doorLoader;
        [SerializeField, UsedImplicitly]
        private GameObject _stoneLoader;
        [SerializeField, UsedImplicitly]
        private GameObject _pvpLoader;
        /// <summary>
        /// Views driven by the door-machine states. Only _doorLoaderView is bound to the progress
        /// object, in OnAwake.
        /// </summary>
        [SerializeField, UsedImplicitly]
        private DoorLoaderView _doorLoaderView;
        [SerializeField, UsedImplicitly]
        private StoneLoaderView _stoneLoaderView;
        [SerializeField, UsedImplicitly]
        private PvpLoaderView _pvpLoaderView;
        /// <summary>
        /// One progress object, created in OnAwake and shared by every ProgressState in every flow.
        /// Only LoadMap resets it to zero, so the other flows start from whatever value the
        /// previous load left.
        /// </summary>
        private IDownloadingProgressBar _downloadProgressData;
        /// <summary>
        /// The work machine, whose chain ends in CompleteState(null). The door machine observes it
        /// through WaitForAnotherStateMachine, or through the state it is handed in the PvP flows.
        /// </summary>
        private StateMachine<SceneStateCommand> _stateMachine;
        private StateMachine<SceneStateCommand> _doorStateMachine;
        private Dictionary<string, ISceneContext> _contexts;

        /// <summary>
        /// Raised by OnLoadingFinished when a door chain or LoadSceneImmediately reaches its final
        /// CompleteState.
        /// </summary>
        public event Action LoadFinished;

        public bool IsVisible
        {
            get { return Instance != null && GameObject.activeInHierarchy; }
        }

        /// <summary>
        /// Builds the full startup chain. The work chain runs Start, then Initialize, then Login,
        /// then Connect, then DesignLoading, then Loading, then Complete. LoginFailed,
        /// ConnectFailed and DesignLoadingFailed each lead to a WaitState. Only the work machine is
        /// started here, so callers must call Show to run the door sequence.
        /// </summary>
        public void LoadMap()
        {
            LogService.Log(this, LogType.Loading, "Initialize state machine: {0}", name);

            _stateMachine.Clear();
            _doorStateMachine.Clear();
            StateMachine.GameObject.SetActive(true);

            _doorLoader.SetActive(true);
            _stoneLoader.SetActive(false);
            _pvpLoader.SetActive(false);

            _downloadProgressData.Progress = 0;
            _downloadProgressData.SubProgress = 0;
            // 100f / 60f comes to about 1.67.
            _downloadProgressData.Speed = 100f / 60f;

            // One LoginState instance is registered under both InitCompleted and WaitCompleted, so
            // a retry after any WaitState re-enters the same login state.
            var loginState = new LoginState(_downloadProgressData, AppMode.Online);
            _stateMachine.AddState(SceneStateCommand.Start, new InitializeState(_downloadProgressData));
            _stateMachine.AddState(SceneStateCommand.InitCompleted, loginState);
            _stateMachine.AddState(SceneStateCommand.LoginFailed, new WaitState());
            _stateMachine.AddState(SceneStateCommand.ConnectFailed, new WaitState());
            _stateMachine.AddState(SceneStateCommand.DesignLoadingFailed, new WaitState());
            _stateMachine.AddState(SceneStateCommand.WaitCompleted, loginState);
            _stateMachine.AddState(SceneStateCommand.LoginCompleted, new ConnectState(_downloadProgressData));
            _stateMachine.AddState(SceneStateCommand.ConnectCompleted, new DesignLoadingState(_downloadProgressData));
            _stateMachine.AddState(SceneStateCommand.DesignLoadingCompleted, new LoadingState(_downloadProgressData));
            _stateMachine.AddState(SceneStateCommand.AssetBundleLoadingCompleted, new CompleteState(null));
            // Only this flow inserts WaitForProgressBarToFill before HideState, so the door stays
            // closed until the shared bar has filled.
            _doorStateMachine.AddState(SceneStateCommand.Start, new ShowState(_doorLoaderView, _downloadProgressData));
            _doorStateMachine.AddState(SceneStateCommand.ShowCompleted, new WaitForAnotherStateMachine(_stateMachine));
            _doorStateMachine.AddState(SceneStateCommand.WaitForAnotherStateMachineCompleted, new UnloadUnusedAssetsState(_downloadProgressData));
            _doorStateMachine.AddState(SceneStateCommand.UnloadUnusedAssetsCompleted, new LoadSceneState(_downloadProgressData, Map));
            _doorStateMachine.AddState(SceneStateCommand.LoadSceneCompleted, new WaitForProgressBarToFill(_downloadProgressData));
            _doorStateMachine.AddState(SceneStateCommand.WaitForProgressBarToFillCompleted, new HideState(_doorLoaderView, _downloadProgressData));
            _doorStateMachine.AddState(SceneStateCommand.HideCompleted, new CompleteState(OnLoadingFinished));

            // Terminate comes before Transition(Start), so the fresh chain begins from its Start
            // state.
            _stateMachine.Terminate();
            _stateMachine.Transition(SceneStateCommand.Start);
        }

        /// <summary>
        /// Starts only the door machine. LoadMap leaves this call to its caller, while the other
        /// flows call it themselves after registering their states.
        /// </summary>
        public void Show()
        {
            _doorStateMachine.Transition(SceneStateCommand.Start);
        }

        /// <summary>
        /// Loads sceneName behind the stone loader. The work machine only loads asset bundles,
        /// while the door shows the stone, waits for the bundles, unloads, loads the scene and
        /// hides.
        /// </summary>
        public ISceneContext LoadScene(string sceneName)
        {
            _stateMachine.Clear();
            _doorStateMachine.Clear();

            StateMachine.GameObject.SetActive(true);

            _doorLoader.SetActive(false);
            _stoneLoader.SetActive(true);
            _pvpLoader.SetActive(false);

            _stateMachine.AddState(SceneStateCommand.Start, new AssetBundlesLoadingState(_downloadProgressData));
            _stateMachine.AddState(SceneStateCommand.AssetBundleLoadingCompleted, new CompleteState(null));

            _doorStateMachine.AddState(SceneStateCommand.Start, new StoneLoaderShowState(_stoneLoaderView));
            _doorStateMachine.AddState(SceneStateCommand.ShowCompleted, new WaitForAnotherStateMachine(_stateMachine));
            _doorStateMachine.AddState(SceneStateCommand.WaitForAnotherStateMachineCompleted, new UnloadUnusedAssetsState(_downloadProgressData));
            _doorStateMachine.AddState(SceneStateCommand.UnloadUnusedAssetsCompleted, new LoadSceneState(_downloadProgressData, sceneName));
            _doorStateMachine.AddState(SceneStateCommand.LoadSceneCompleted, new StoneLoaderHideState(_stoneLoaderView));
            _doorStateMachine.AddState(SceneStateCommand.HideCompleted, new CompleteState(OnLoadingFinished));

            _stateMachine.Terminate();
            _stateMachine.Transition(SceneStateCommand.Start);
            Show();
            _contexts.TryGetValue(sceneName, out var context);
            return context;
        }

        /// <summary>
        /// Registers a second LoadSceneState, for Battle, under the same command that LoadMap
        /// registered with Map and without clearing. DesignLoadingState calls it during startup
        /// when a PvP session is pending. StateMachine.AddState decides which registration takes
        /// effect.
        /// </summary>
        public void PendingPvp()
        {
            _doorStateMachine.AddState(SceneStateCommand.UnloadUnusedAssetsCompleted, new LoadSceneState(_downloadProgressData, Battle));
        }

        /// <summary>
        /// Runs the PvP search loader. The work machine gets its asset-bundle states but is not
        /// transitioned here. Instead it is handed to the first door state, which receives it along
        /// with the view.
        /// </summary>
        public ISceneContext LoadPvp()
        {
            _stateMachine.Clear();
            _doorStateMachine.Clear();

            StateMachine.GameObject.SetActive(true);

            _doorLoader.SetActive(false);
            _stoneLoader.SetActive(false);
            _pvpLoader.SetActive(true);

            _pvpLoaderView.InitPvpSearchView();

            _stateMachine.AddState(SceneStateCommand.Start, new AssetBundlesLoadingState(_downloadProgressData));
            _stateMachine.AddState(SceneStateCommand.AssetBundleLoadingCompleted, new CompleteState(null));

            // The cast gives the conditional a common type. This compiles only because
            // PvpTutorialLoaderState converts implicitly to PvpLoaderState. Players who have not
            // finished the PvP tutorial get the tutorial variant.
            var firstState = App.Instance.UserInfo.IsTutorialComplete(Assets.Scripts.Tutorials.TutorialGroup.PvpTutorial) ?
                (PvpLoaderState) new PvpLoaderState(_pvpLoaderView, _stateMachine) : 
                new PvpTutorialLoaderState(_pvpLoaderView, _stateMachine);

            _doorStateMachine.AddState(SceneStateCommand.Start, firstState);
            _doorStateMachine.AddState(SceneStateCommand.ShowCompleted, new WaitForAnotherStateMachine(_stateMachine));
            _doorStateMachine.AddState(SceneStateCommand.WaitForAnotherStateMachineCompleted, new UnloadUnusedAssetsState(_downloadProgressData));
            _doorStateMachine.AddState(SceneStateCommand.UnloadUnusedAssetsCompleted, new LoadSceneState(_downloadProgressData, Battle));
            _doorStateMachine.AddState(SceneStateCommand.LoadSceneCompleted, new StoneLoaderHideState(_pvpLoaderView));
            _doorStateMachine.AddState(SceneStateCommand.HideCompleted, new CompleteState(OnLoadingFinished));

            Show();
            _contexts.TryGetValue(Battle, out var context);
            return context;
        }

        /// <summary>
        /// Sets up a rematch. A bot opponent takes a short path back to Map. Otherwise the flow
        /// loads Battle, with LoadRevengeFailed as a branch to Map.
        /// </summary>
        public ISceneContext TryRevengePvp()
        {
            _stateMachine.Clear();
            _doorStateMachine.Clear();

            StateMachine.GameObject.SetActive(true);

            _doorLoader.SetActive(false);
            _stoneLoader.SetActive(false);
            _pvpLoader.SetActive(true);

            // In the bot branch nothing is added to the work machine and no
            // WaitForAnotherStateMachine step is used. ShowCompleted goes straight to unloading
            // and then to OnRevengeFailedState for Map, so the Map context is returned.
            if (App.Instance.BattleSettings.IsBot)
            {
                _doorStateMachine.AddState(SceneStateCommand.Start, new PvpRevengeWithBotLoaderState(_pvpLoaderView));
                _doorStateMachine.AddState(SceneStateCommand.ShowCompleted, new UnloadUnusedAssetsState(_downloadProgressData));
                _doorStateMachine.AddState(SceneStateCommand.UnloadUnusedAssetsCompleted, new OnRevengeFailedState(_downloadProgressData, Map));
                _doorStateMachine.AddState(SceneStateCommand.LoadSceneCompleted, new StoneLoaderHideState(_pvpLoaderView));
                _doorStateMachine.AddState(SceneStateCommand.HideCompleted, new CompleteState(OnLoadingFinished));

                Show();
                _contexts.TryGetValue(Map, out var mapContext);
                return mapContext;
            }

            _stateMachine.AddState(SceneStateCommand.Start, new AssetBundlesLoadingState(_downloadProgressData));
            _stateMachine.AddState(SceneStateCommand.AssetBundleLoadingCompleted, new CompleteState(null));

            _doorStateMachine.AddState(SceneStateCommand.Start, new PvpRevengeLoaderState(_pvpLoaderView, _stateMachine));
            _doorStateMachine.AddState(SceneStateCommand.ShowCompleted, new WaitForAnotherStateMachine(_stateMachine));
            _doorStateMachine.AddState(SceneStateCommand.WaitForAnotherStateMachineCompleted, new UnloadUnusedAssetsState(_downloadProgressData));
            _doorStateMachine.AddState(SceneStateCommand.UnloadUnusedAssetsCompleted, new LoadSceneState(_downloadProgressData, Battle));
            _doorStateMachine.AddState(SceneStateCommand.LoadRevengeFailed, new OnRevengeFailedState(_downloadProgressData, Map));
            _doorStateMachine.AddState(SceneStateCommand.LoadSceneCompleted, new StoneLoaderHideState(_pvpLoaderView));
            _doorStateMachine.AddState(SceneStateCommand.HideCompleted, new CompleteState(OnLoadingFinished));

            Show();
            _contexts.TryGetValue(Battle, out var context);
            return context;
        }

        /// <summary>
        /// Loads a scene without a loader view or door sequence. It does not clear either machine
        /// before adding states.
        /// </summary>
        public ISceneContext LoadSceneImmediately(string sceneName)
        {
            StateMachine.GameObject.SetActive(true);
            _stateMachine.AddState(SceneStateCommand.Start, new LoadSceneState(_downloadProgressData, sceneName));
            _stateMachine.AddState(SceneStateCommand.LoadSceneCompleted, new CompleteState(OnLoadingFinished));
            _stateMachine.Terminate();
            _stateMachine.Transition(SceneStateCommand.Start);
            // This must follow Transition(Start). LoadSceneState.OnInitialize sets the flag to
            // false, and its Execute finishes only once the flag is true again.
            App.Instance.AllowSceneActivation = true;
            _contexts.TryGetValue(sceneName, out var context);
            return context;
        }

        /// <summary>
        /// Only Map and BossFight have contexts, so any other name, including Battle, returns null.
        /// </summary>
        public ISceneContext GetContext(string sceneName)
        {
            _contexts.TryGetValue(sceneName, out var context);
            return context;
        }

        /// <summary>
        /// The machines and contexts are created here, so the Load methods assume OnAwake has
        /// already run.
        /// </summary>
        protected override void OnAwake()
        {
            _stateMachine = new StateMachine<SceneStateCommand>(GameObject);
            _doorStateMachine = new StateMachine<SceneStateCommand>(GameObject);
            _contexts = new Dictionary<string, ISceneContext>
            {
                { Map, new MapSceneContext() },
                { BossFight, new BossFightContext() },
            };

            _downloadProgressData = new DownloadProgressData();
            _doorLoaderView.Init(_downloadProgressData);
        }

        /// <summary>
        /// Each frame ticks the work machine before the door machine. The null checks skip ticking
        /// until OnAwake has created them.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (_stateMachine != null)
            {
                _stateMachine.Update();
            }
            if (_doorStateMachine != null)
            {
                _doorStateMachine.Update();
            }
        }

        /// <summary>
        /// Deactivates the work machine's GameObject before raising LoadFinished, so handlers run
        /// with the loader already off.
        /// </summary>
        private void OnLoadingFinished()
        {
            StateMachine.GameObject.SetActive(false);
            if (LoadFinished != null)
            {
                LoadFinished();
            }
        }

        public StateMachine<SceneStateCommand> StateMachine
        {
            get { return _stateMachine; }
        }
    }
}
