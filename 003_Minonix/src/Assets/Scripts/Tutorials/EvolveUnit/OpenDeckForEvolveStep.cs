/*
 * Variant of the deck-building opening step that positions and plays the dialogue, points an arrow
 * at the open-deck button and shows the background. After the deck button is clicked, the
 * background hides and OnChampionSelect raises completion straight away.
 */
namespace Assets.Scripts.Tutorials.EvolveUnit
{
    using Minonix.Client.Core.Singleton;
    using Minonix.Client.Dialogues;
    using Minonix.Client.Gui.Views.Screens;
    using Minonix.Client.Scene;
    using Minonix.Client.Scripts.Core.Services;
    using Minonix.Utils.Logger;
    using System;
    using UnityEngine;

    public class OpenDeckForEvolveStep : Assets.Scripts.Tutorials.Session2.Map.Deck.OpenDeckBuildingStep
    {
        public override void Run(System.Action action = null)
        {
            DialoguePlayer.SetWindowModePosition(this._windowNpcPosition, this._windowNpcShift, true);

            DialoguePlayer.PlayNextFrame();
            // The button starts disabled; the inherited OnShowDeckBtnAction is passed to Show and
            // runs once the 0.3 s show ends.
            this._openDeckButton.enabled = false;
            this.TutorialBackground.AddArrow(this._openDeckButton.transform.position, Vector3.zero, Vector2.zero);
            this.TutorialBackground.AddObjToTop(new[] { this._openDeckButton.transform }, true);
            this.TutorialBackground.Show(0.3f, this.OnShowDeckBtnAction);
        }

        protected override void DeckBtnOnClick()
        {
            // The click handler removes itself first, so extra clicks during the 0.4 s hide do not
            // start a second hide.
            this._openDeckButton.OnClick -= this.DeckBtnOnClick;
            this.TutorialBackground.Hide(0.4f, false, this.OnChampionSelect);
        }

        protected override void OnChampionSelect()
        {
            this.RaiseCompletedEvent(true);
        }
    }
}
