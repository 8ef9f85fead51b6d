/*
 * Extends the sphere-matching step by also lifting the first two charge spheres above the tutorial
 * background.
 */
namespace Assets.Scripts.Tutorials.Session3.Battle.Steps
{
    using UnityEngine;

    public class HighlightChargesStep : MatchSpheresStep
    {
        public HighlightChargesStep()
        {
        }

        protected override void Init()
        {
            // Base initialisation runs first, and the spheres at indices 0 and 1 are added after
            // it.
            base.Init();
            TutorialBackground.AddObjToTop(new[] { PlayerController.ChargeSpherePanel.GetSphere(0).transform }, false);
            TutorialBackground.AddObjToTop(new[] { PlayerController.ChargeSpherePanel.GetSphere(1).transform }, false);
        }
    }
}
