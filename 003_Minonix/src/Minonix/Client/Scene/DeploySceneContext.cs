/*
 * Declares a runnable scene-load handler and a context that pushes and pops such handlers.
 */
#region Using Directives


#endregion //Using Directives

namespace Minonix.Client.Scene
{
    public interface ILoadSceneHandler
    {
        void Run();
    }

    public interface ISceneContext
    {
        void PushHandler(ILoadSceneHandler handler);

        ILoadSceneHandler PopHandler();
    }
}
