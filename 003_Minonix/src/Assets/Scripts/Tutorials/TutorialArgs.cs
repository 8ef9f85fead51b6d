/*
 * Event payload naming a tutorial and whether it finished; Completed stays false unless it is set.
 */
using System;

namespace Assets.Scripts.Tutorials
{
    public class TutorialArgs : EventArgs
    {
        public ITutorial Item { set; get; }
        public bool Completed { set; get; }
    }
}
