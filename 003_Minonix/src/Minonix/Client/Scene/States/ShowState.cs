using Minonix.Client.Core;
using Minonix.Client.Scripts.Scene.States;
using Scripts.Loading;

namespace Minonix.Client.Scene.States
{
    /// <summary>
    /// Plays the door open animation and reports ShowCompleted after a fixed 1.5 seconds, the
    /// counterpart of HideState.
    /// </summary>
    public sealed class ShowState : ProgressState
    {
        private const float TransitionTime = 1.5f;
        private readonly DoorLoaderView _doorLoaderView;
        private float _currentTime;

        public ShowState(DoorLoaderView doorLoaderView, IDownloadingProgressBar progressBar) : base(progressBar)
        {
            _doorLoaderView = doorLoaderView;
        }

        public override void Execute(float deltaTime)
        {
            _currentTime += deltaTime;
            if (_currentTime >= TransitionTime)
            {
                StateMachine.Transition(SceneStateCommand.ShowCompleted);
            }
        }

        protected override void OnInitialize()
        {
            _currentTime = 0;
            // Keeps the device awake while loading; HideState turns it back off.
            App.Instance.NeverSleep = true;
            _doorLoaderView.Show(null);
        }
    }
}
