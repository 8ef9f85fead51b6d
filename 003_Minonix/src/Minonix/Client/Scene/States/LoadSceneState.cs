/*
 * Starts an asynchronous scene load and reports LoadSceneCompleted only when both the load is done
 * and App.AllowSceneActivation is true. Because OnInitialize sets that flag to false, some other
 * code must set it back to true before this state can finish.
 */
using Minonix.Client.Core;
using Minonix.Client.Scene;
using Minonix.Client.Scripts.Scene.States;
using Minonix.Client.Scene.States;
using UnityEngine;
using UnityEngine.SceneManagement;
using LogType = Minonix.Core.Logger.LogType;
using Minonix.Utils.Logger;

namespace Minonix.Client.Scene.States
{
    public class LoadSceneState : ProgressState
    {
        private readonly string _sceneName;
        private AsyncOperation _async;

        public override void Execute(float deltaTime)
        {
            // Execute can run before OnInitialize has assigned _async, and this check makes such
            // frames do nothing.
            if (_async == null)
            {
                return;
            }

            if (_async.isDone && App.Instance.AllowSceneActivation)
            {
                StateMachine.Transition(SceneStateCommand.LoadSceneCompleted);
            }
        }

        protected override void OnInitialize()
        {
            // The bar is set to 100 as soon as the load begins, not as the scene loads.
            ProgressBar.SetProgress(100);
            
            LogService.Log(this, LogType.Ui, "Load level <{0}>", _sceneName);

            _async = SceneManager.LoadSceneAsync(_sceneName);
            App.Instance.AllowSceneActivation = false;
        }

        public LoadSceneState(IDownloadingProgressBar progressBar, string sceneName)
            : base(progressBar)
        {
            _sceneName = sceneName;
        }
    }
}
