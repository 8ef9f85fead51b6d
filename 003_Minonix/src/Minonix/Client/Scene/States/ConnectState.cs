/*
 * Opens a network session to the frontend endpoint, logs in once the session opens, and reports
 * ConnectCompleted or ConnectFailed to the work machine. The handler is subscribed only for this
 * attempt. A successful login stores server flags, the pending PvP session and the server time on
 * App before DesignLoadingState runs.
 */
using System;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using static global::Core.Services.Chat.ChatSignals;
using Minonix.Client.Network;
using Minonix.Client.Scene;
using Minonix.Client.Scene.States;
using Minonix.Client.Scripts.Scene.States;
using Minonix.Client.Statistics;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Motor.Client.Network;
using Motor.Client.Network.Event;
using Motor.Protocol.Messages;


namespace Minonix.Client.Scene.States
{
    public sealed class ConnectState : ProgressState
    {
        public ConnectState(IDownloadingProgressBar progressBar)
            : base(progressBar)
        {
        }

        /// <summary>
        /// Removing the handler here covers leaving the state before the session opens, so a later
        /// SessionOpened cannot reach a finished state.
        /// </summary>
        public override void Terminate()
        {
            base.Terminate();

            NetworkManager.Instance.SessionOpened -= OnSessionOpened;
        }

        protected override void OnInitialize()
        {
            // Sets the bar to 7, between InitializeState's 4 and the 6 to 9 range that
            // DesignLoadingState starts from.
            ProgressBar.Progress = 7;
            var motorConfig = new MotorClientConfig
            {
                Encrypted = false,
                ReceiveBufferSize = 8192,
                ReceiveTimeout = TimeSpan.FromSeconds(10),
            };

            var injectionBinder = GuiBootstrap.Instance.GuiContext.injectionBinder;
            var trackDesignModelSignal = injectionBinder.GetInstance<SendStatisticEventSignal>();

            // Track loading start
            trackDesignModelSignal.Dispatch(StatisticsEventType.LoadingStart);
            LogService.Log(this, "GA Statistic track design event");

            NetworkManager.Instance.SessionOpened += OnSessionOpened;
            NetworkManager.Instance.OpenSession(App.Instance.Endpoints.Frontend.Host, App.Instance.Endpoints.Frontend.Port, motorConfig);
        }

        private void OnSessionOpened(SessionOpenedEvent sessionOpenedEvent)
        {
            // Unsubscribing first makes this handler run at most once per subscription.
            NetworkManager.Instance.SessionOpened -= OnSessionOpened;

            NetworkManager.Instance.Login(App.Instance.UserData, OnLoginSucceed, OnLoginFailed);

            //initialize global chat
            var initializeChatSignal = GuiBootstrap.Instance.GuiContext.injectionBinder.GetInstance<InitializeChatSignal>();
            initializeChatSignal.Dispatch();
        }

        private void OnLoginSucceed(LoginSuccess response)
        {
            App.Instance.LogAvailable = response.DebugLogging;
            // PendingPvp is read later by DesignLoadingState to decide whether startup should go
            // into a battle.
            App.Instance.PvpSession = response.PendingPvp;
            App.Instance.SyncTime(response.ServerTime);
            StateMachine.Transition(SceneStateCommand.ConnectCompleted);
        }

        /// <summary>
        /// In LoadMap, ConnectFailed leads to a WaitState, and WaitCompleted from there returns to
        /// LoginState.
        /// </summary>
        private void OnLoginFailed(LoginFail failed)
        {
            LogService.Error(this, LogType.Network, "Authenticate failed: {0}", failed.Reason);
            StateMachine.Transition(SceneStateCommand.ConnectFailed);
        }
    }
}
