using Minonix.Client.Scripts.Scene.States;

namespace Minonix.Client.Scene.States
{
    /// <summary>
    /// Pause after a failed step: sends WaitCompleted after a fixed delay, so the machine retries.
    /// </summary>
    public sealed class WaitState : SceneState
    {
        private const float WaitTime = 5f;
        private float _currentTime;

        public override void Execute(float deltaTime)
        {
            _currentTime += deltaTime;
            if (_currentTime >= WaitTime)
            {
                StateMachine.Transition(SceneStateCommand.WaitCompleted);
            }
        }

        protected override void OnInitialize()
        {
            _currentTime = 0;
        }
    }
}
