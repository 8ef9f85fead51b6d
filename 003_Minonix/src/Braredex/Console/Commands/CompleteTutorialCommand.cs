using Minonix.Client.Gui;
using Minonix.Client.Scripts.Core.Services;
using strange.extensions.injector.api;
using UnityEngine;

namespace Braredex.Console.Commands
{
    /// <summary>
    /// Marks every tutorial group complete, locally and on the server.
    /// </summary>
    public class CompleteTutorialCommand : ConsoleCommand
    {
        public CompleteTutorialCommand() : base("CompleteTutorial")
        {
        }

        public override void Execute()
        {
            var injectionBinder = (ICrossContextInjectionBinder)GuiBootstrap.Instance.GuiContext.injectionBinder;
            injectionBinder.GetInstance<ITutorialProxy>().CompleteAllTutorials(
                succeed => Debug.Log("Complete all tutorials: " + (succeed ? "succeed" : "failed")));
        }
    }
}
