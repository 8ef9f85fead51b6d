/*
 * Tutorial service contract for dropping, updating and completing tutorial groups.
 * UpdateTutorial's callback defaults to null, and CompleteBaseTutorial alone uses separate success
 * and failure actions instead of a bool.
 */
namespace Minonix.Client.Scripts.Core.Services
{
    #region Imports

    using Assets.Scripts.Tutorials;
    using global::Core.Services.Domain;
    using System;

    #endregion Imports

    public interface ITutorialProxy
    {
        #region All Methods

        void DropTutorial();

        void UpdateTutorial(TutorialGroup tutorial, Action<bool> complete = null);

        void CompleteTutorialConsole(TutorialGroup tutorial, Action<bool> complete);

        void CompleteAllTutorials(Action<bool> complete);

        void CompleteBaseTutorial(Action succeed, Action failed);

        void CompleteBaseTutorials(Action<bool> complete);

        #endregion
    }
}
