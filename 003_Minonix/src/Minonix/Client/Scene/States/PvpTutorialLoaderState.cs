using Minonix.Client.Core;
using Minonix.Client.Core.StateMachine;
using Minonix.Client.Scripts.Scene.States;
using Scripts.Loading;

namespace Minonix.Client.Scene.States
{
    /// <summary>
    /// PvP search for players who have not finished the PvP tutorial: the search is a tutorial one.
    /// </summary>
    public class PvpTutorialLoaderState : PvpLoaderState
    {
        public PvpTutorialLoaderState(PvpLoaderView pvpLoaderView, IStateMachine<SceneStateCommand> anotherStateMachine)
            : base(pvpLoaderView, anotherStateMachine)
        {
        }

        protected override void ShowLoader()
        {
            _pvpLoaderView.Show(() =>
            {
                _battleManager.BeginSearch(App.Instance.PlayerChampion.BaseId, true,
                    OnBeginSearchSucceed, OnBeginSearchFailed);
            });
        }
    }
}
