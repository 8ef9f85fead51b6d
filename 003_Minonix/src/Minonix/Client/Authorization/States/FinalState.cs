/*
 * Ends the authorization flow: on entry it closes all open views and loads the scene named "First"
 * immediately, with no further state transition.
 */
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Scene;

namespace Minonix.Client.Authorization.States
{
    public class FinalState : Core.StateMachine.State<AuthStateCommand>
    {
        public FinalState()
            : base()
        { }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            MonoSingleton<ViewManager>.Instance.CloseAllViews(true);
            MonoSingleton<SceneLoader>.Instance.LoadSceneImmediately("First");
        }
    }
}
