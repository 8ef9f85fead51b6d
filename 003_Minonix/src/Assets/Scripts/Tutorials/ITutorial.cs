using System;

namespace Assets.Scripts.Tutorials
{
    /// <summary>
    /// A tutorial the controllers can queue: it runs and reports its end through Completed.
    /// </summary>
    public interface ITutorial
    {
        event TutorialChangedHandler Completed;

        void Run(Action action = null);
    }
}
