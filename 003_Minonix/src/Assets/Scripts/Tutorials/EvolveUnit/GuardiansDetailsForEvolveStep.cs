/*
 * Variant of the guardian details step that fills the first slot of the pool list with the user's
 * unit chosen for evolution and unlocks it before the base flow runs. On completion it resets that
 * card's local z to 0 and makes it draggable.
 */
namespace Assets.Scripts.Tutorials.EvolveUnit
{
    using Assets.Scripts.Tutorials.Session2.Map.Deck;
    using UnityEngine;

    public class GuardiansDetailsForEvolveStep : GuardianDetailsStep
    {
        [Inject]
        public Minonix.Client.Core.IApp App { get; set; }

        public override void Run(System.Action action = null)
        {
            // Requires the pool list to have at least one item, since slot 0 is used directly.
            this._guardiansPoolList.Items[0].Init(this.App.UserInfo.UnitForEvolve);
            this._guardiansPoolList.Items[0].GuardianCardView.SetLocked(false);
            base.Run(action);
        }

        protected override void CompleteTutorial()
        {
            this._guardiansPoolList.Items[0].GuardianCardView.transform.localPosition = new Vector3(this._guardiansPoolList.Items[0].GuardianCardView.transform.localPosition.x, this._guardiansPoolList.Items[0].GuardianCardView.transform.localPosition.y, 0f);
            this._guardiansPoolList.Items[0].IsDraggable = true;
        }
    }
}
