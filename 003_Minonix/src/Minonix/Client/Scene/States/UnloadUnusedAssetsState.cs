using System;
using Minonix.Client.Scripts.Scene.States;
using UnityEngine;

namespace Minonix.Client.Scene.States
{
    /// <summary>
    /// Frees unused assets before the next scene loads and goes on once that has finished.
    /// </summary>
    public sealed class UnloadUnusedAssetsState : ProgressState
    {
        private AsyncOperation _operation;

        public UnloadUnusedAssetsState(IDownloadingProgressBar progressBar) : base(progressBar)
        {
        }

        public override void Execute(float deltaTime)
        {
            if (_operation == null || _operation.isDone)
            {
                StateMachine.Transition(SceneStateCommand.UnloadUnusedAssetsCompleted);
            }
        }

        protected override void OnInitialize()
        {
            _operation = Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }
}
