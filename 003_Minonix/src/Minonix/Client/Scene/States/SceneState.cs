using Minonix.Client.Core.StateMachine;
using Minonix.Client.Scripts.Scene.States;

namespace Minonix.Client.Scene.States
{
    /// <summary>
    /// Base of the loader states driven by SceneLoader's two machines.
    /// </summary>
    public abstract class SceneState : State<SceneStateCommand>
    {
    }
}
