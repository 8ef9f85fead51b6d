/*
 * Shows asset bundle loading on the progress bar. OnInitialize queues a config action and a bundle
 * action whose callbacks fill adjacent bands of the bar. Execute is called per frame and paces the
 * bar's Speed by the progress it measures. The queue's finish callback sets a closing speed and
 * transitions the scene machine.
 */
namespace Minonix.Client.Scene.States
{
    using System;
    using UnityEngine;
    using Client.Actions;
    using Utils.ActionQueue;
    using Minonix.Client.Scripts.Scene.States;

    public sealed class LoadingState : ProgressState
    {
        private ActionQueue _actions;

        private float _executionTime;

        private float _resetProgress;

        public LoadingState(IDownloadingProgressBar progressBar) : base(progressBar)
        {
        }

        public override void Execute(float deltaTime)
        {
            base.Execute(deltaTime);

            _executionTime += deltaTime;

            // Speed is twice the average gain per second since the last reset: progress 35 after 4
            // s from a base of 15 gives 20 / 4 * 2 = 10.
            ProgressBar.Speed = (ProgressBar.Progress - _resetProgress) / _executionTime * 2.0f;
            ProgressBar.Speed = Mathf.Max(ProgressBar.Speed, 25.0f / 60.0f);

            if (_executionTime > 10.0f )
            {
                _executionTime = 0;
                // Every ten seconds the window restarts from the current progress, so the speed
                // follows the recent rate rather than the whole run.
                _resetProgress = ProgressBar.Progress;
            }
        }

        protected override void OnInitialize()
        {
            _actions = new ActionQueue();
            _actions.Add(new LoadAssetBundlesConfigAction(OnLoadAssetBundleConfig));
            _actions.Add(new LoadAssetBundlesAction(OnAssetBundleLoading));

            _actions.Start(OnAssetbundleLoadingFinished);
            
            _executionTime = 0;
            _resetProgress = 15.0f;
        }

        private void OnAssetbundleLoadingFinished()
        {
            // A SubProgress of 70 gives a speed of 30; from 90 upward the floor of 10 applies.
            ProgressBar.Speed = Mathf.Max(100.0f - ProgressBar.SubProgress, 10.0f);
            StateMachine.Transition(SceneStateCommand.AssetBundleLoadingCompleted);
        }

        private void OnLoadAssetBundleConfig(float progress)
        {
            ProgressBar.Progress = 14.0f + progress * 1.0f;
        }

        private void OnAssetBundleLoading(float progress)
        {
            // A progress of 0.5 maps to 15 + 42 = 57, and the result is clamped at 100.
            ProgressBar.Progress = Mathf.Min(15.0f + progress * 84.0f, 100.0f);
        }
    }
}
