using Minonix.Client.Core;
using Minonix.Client.Scripts.Scene.States;

namespace Minonix.Client.Scene.States
{
    /// <summary>
    /// Fades the stone (or PvP) loader out and reports HideCompleted when the view calls back.
    /// </summary>
    public sealed class StoneLoaderHideState : SceneState
    {
        private readonly StoneLoaderView _stoneLoaderView;

        public StoneLoaderHideState(StoneLoaderView stoneLoaderView)
        {
            _stoneLoaderView = stoneLoaderView;
        }

        protected override void OnInitialize()
        {
            App.Instance.NeverSleep = false;
            _stoneLoaderView.Hide(() => StateMachine.Transition(SceneStateCommand.HideCompleted));
        }
    }
}
