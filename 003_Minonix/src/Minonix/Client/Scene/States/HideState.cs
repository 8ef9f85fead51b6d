/*
 * Closing state of the startup door sequence. It sets the shared bar to 100, allows the device to
 * sleep again and starts the door view's hide. It then waits 1.5 seconds of accumulated frame time
 * before sending HideCompleted.
 */
using Minonix.Client.Core;
using Minonix.Client.Scene;
using Minonix.Client.Scene.States;
using Minonix.Client.Scripts.Scene.States;
using Scripts.Loading;

namespace Minonix.Client.Scene.States
{
    public sealed class HideState : ProgressState
    {
        private const float TransitionTime = 1.5f;
        private readonly DoorLoaderView _doorLoaderView;
        private float _currentTime;

        public HideState(DoorLoaderView doorLoaderView, IDownloadingProgressBar progressBar) : base(progressBar)
        {
            _doorLoaderView = doorLoaderView;
        }

        public override void Execute(float deltaTime)
        {
            _currentTime += deltaTime;
            // At 60 frames per second this threshold is reached after about 90 frames.
            // _currentTime is reset in OnInitialize, so a reused instance waits the full time
            // again.
            if (_currentTime >= TransitionTime)
            {
                StateMachine.Transition(SceneStateCommand.HideCompleted);
            }
        }

        protected override void OnInitialize()
        {
            _currentTime = 0;
            ProgressBar.Progress = 100;
            App.Instance.NeverSleep = false;
            _doorLoaderView.Hide(null);
        }
    }
}
