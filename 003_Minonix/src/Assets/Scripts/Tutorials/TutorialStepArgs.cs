using System;

namespace Assets.Scripts.Tutorials
{
    /// <summary>
    /// A step raises this when it finishes; Completed false stops the controller from running the
    /// next step.
    /// </summary>
    public class TutorialStepArgs : EventArgs
    {  
        public ITutorialStep Item { get; set; }
        public bool Completed { get; set; }
    }
}
