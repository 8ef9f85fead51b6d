/*
 * Points an arrow at the spell button and completes once the spell accordion finishes opening. The
 * dialogue advances one frame after the window has moved and one more on the button click. The
 * click only hides the overlay; completion comes from the accordion's OnComplete event.
 */
using System;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Animation;
using Minonix.Client.Gui.Widgets;
using UnityEngine;

namespace Assets.Scripts.Tutorials.Session2.Map.Deck
{
	// spell button open
	public class OpenSpellsStep : BaseTutorialStep
	{
		[SerializeField] private tk2dUIItem _spellButton;
		[SerializeField] private tk2dUIAccordion _spellAccordion;

		public override void Run(Action action = null)
		{
			DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Bottom, 0, false, OnMoveDialog);
			DialoguePlayer.ShowNpc();

			float offset = _spellButton.GetComponent<Collider>().bounds.size.y / 2f;
			TutorialBackground.AddArrow(_spellButton.transform.position, offset, ArrowDirection.Down);

			TutorialBackground.AddObjToTop(new[] {_spellButton.transform}, true);
			TutorialBackground.Show(0.3f);

			_spellButton.OnClick += SpellButtonOnClick;
			_spellAccordion.OnComplete += StartSelectSpells;
		}

		private void SpellButtonOnClick ()
		{
			// A zero duration hides the overlay at once, before the dialogue advances.
			TutorialBackground.Hide(0);
			_spellButton.OnClick -= SpellButtonOnClick;
			DialoguePlayer.PlayNextFrame();
		}

		private void OnMoveDialog()
		{
			DialoguePlayer.PlayNextFrame();
		}

		private void StartSelectSpells ()
		{
			_spellAccordion.OnComplete -= StartSelectSpells;
			RaiseCompletedEvent(true);
		}
	}
}
