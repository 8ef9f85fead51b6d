using Minonix.Client.Scripts.Scene.States;

namespace Minonix.Client.Scene.States
{
    /// <summary>
    /// Fades the stone loader in and reports ShowCompleted when the view calls back.
    /// </summary>
    public sealed class StoneLoaderShowState : SceneState
    {
        private readonly StoneLoaderView _stoneLoaderView;

        public StoneLoaderShowState(StoneLoaderView stoneLoaderView)
        {
            _stoneLoaderView = stoneLoaderView;
        }

        protected override void OnInitialize()
        {
            _stoneLoaderView.Show(() => StateMachine.Transition(SceneStateCommand.ShowCompleted));
        }
    }
}
