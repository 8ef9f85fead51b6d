using System;

namespace Assets.Scripts.Tutorials
{
    /// <summary>
    /// One step of a tutorial; TutorialId names it in the statistics, null for the first step.
    /// </summary>
    public interface ITutorialStep
    {
        string TutorialId { get; set; }

        event TutorialStepHandler Completed;

        void Run(Action action = null);
    }
}
