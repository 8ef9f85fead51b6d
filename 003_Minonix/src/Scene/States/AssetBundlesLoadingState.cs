/*
 * Loads asset bundles through a one-action ActionQueue, reports progress on the shared bar and
 * sends AssetBundleLoadingCompleted when the queue finishes. SceneLoader maps that command to
 * CompleteState(null).
 */
using Minonix.Client.Actions;
using Minonix.Client.Scene.States;
using Minonix.Client.Scripts.Scene.States;
using Minonix.Client.Utils.ActionQueue;
using UnityEngine;

namespace Scene.States
{

    public sealed class AssetBundlesLoadingState : ProgressState
    {
        private ActionQueue _actions;
        public AssetBundlesLoadingState(IDownloadingProgressBar progressBar) : base(progressBar)
        {
        }

        protected override void OnInitialize()
        {
            _actions = new ActionQueue();
            _actions.Add(new LoadAssetBundlesAction(OnProgressChanged));
            _actions.Start(OnAssetbundleLoadingFinished);
        }

        private void OnAssetbundleLoadingFinished()
        {
            StateMachine.Transition(SceneStateCommand.AssetBundleLoadingCompleted);
        }

        private void OnProgressChanged(float progress)
        {
            // Maps progress onto 15 plus 74 times progress. For example, 0.5 gives 52 and 1 gives
            // 89, so the cap of 100 takes effect only if progress exceeds about 1.15.
            ProgressBar.Progress = Mathf.Min(15 + progress * 74, 100);
        }
    }
}
