/*
 * First state of the startup chain. It runs a coroutine on GlobalCoroutineRunner that waits for
 * the end of a frame between steps, moving the bar through 1 to 4, and then sends InitCompleted.
 * Between those steps it may initialize the debug console, initializes the statistics service and
 * dispatches the first statistic event.
 */
using System.Collections;
using Assets.Scripts.Common;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui;
using Minonix.Client.Network;
using Minonix.Client.Scene;
using Minonix.Client.Scene.States;
using Minonix.Client.Scripts.Scene.States;
using Minonix.Client.Statistics;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using UnityEngine;
using Braredex.Console;

namespace Minonix.Client.Scene.States
{
    public sealed class InitializeState : ProgressState
    {
        public InitializeState(IDownloadingProgressBar progressBar)
            : base(progressBar)
        {
        }
        
        protected override void OnInitialize()
        {
            GlobalCoroutineRunner.Instance.StartCoroutine(BeginInitialization());
        }
        
        private IEnumerator BeginInitialization()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var connectionChecker = OnFocusConnectionChecker.Instance;
            }

            // Each value is set before a WaitForEndOfFrame, so steps 1 to 4 are spread over
            // separate frames instead of landing in one frame.
            ProgressBar.Progress = 1;
            yield return new WaitForEndOfFrame();
            
            // Read after the first frame, once the debug mode toggle has started with the saved choice.
            if (App.Instance.IsDebug)
            {
                UnityConsole.Instance.Initialize();
            }

            ProgressBar.Progress = 2;
            yield return new WaitForEndOfFrame();

            var injectionBinder = GuiBootstrap.Instance.GuiContext.injectionBinder;
            var statisticsService = injectionBinder.GetInstance<IStatisticsService>();

            // In this chain the statistics service is initialized before the first statistic
            // signal is dispatched.
            statisticsService.Initialize();

            var sendStatisticSignal = injectionBinder.GetInstance<SendStatisticEventSignal>();
            sendStatisticSignal.Dispatch(StatisticsEventType.ViewOpenDragon);

            ProgressBar.Progress = 3;
            yield return new WaitForEndOfFrame();

            ProgressBar.Progress = 4;
            yield return new WaitForEndOfFrame();

            // Sent from inside the coroutine, so the transition happens several frames after the
            // state was entered.
            StateMachine.Transition(SceneStateCommand.InitCompleted);
        }
    }
}
