/*
 * Walks the player through evolving a card: as the dialogue advances, the evolve content, then the
 * materials, then the evolve button are lifted above the overlay in turn. Run moves the dialogue
 * window to the top and shows the NPC. OnShow lifts the first content and listens for frame
 * changes, and the first two frame changes each hide the overlay and show the next item. Clicking
 * the evolve button records the Evolve group, moves the dialogue to the bottom and waits for the
 * evolve screen to report completion before the step completes.
 */
using System;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Animation;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Scripts.Core.Services;
using UnityEngine;

namespace Assets.Scripts.Tutorials.Session2.Map.Deck
{
	// evolve
	public class EvolveGuardianStep : BaseTutorialStep
	{
		[SerializeField] private Transform[] _evolveContent;
		[SerializeField] private Transform _materialsForEvolve;
		[SerializeField] private tk2dUIItem _evolveButton;
		[SerializeField] private EvolveScreen _evolveScreen;

		/// <summary>
		/// Counts frame changes since Run: 0 on the first and 1 on the second, after which the
		/// handler unsubscribes and never sees a later value.
		/// </summary>
		private int _frameCounter;

		[Inject]
		public ITutorialProxy TutorialProxy { get; set; }
		
		public override void Run(Action action = null)
		{
			// Resetting here means a repeated Run starts again from the first frame change.
			_frameCounter = 0;
			DialoguePlayer.PlayNextFrame();
			DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Top, 0, false);
			DialoguePlayer.ShowNpc(true, true, OnShow);
		}

		private void OnShow (bool flag)
		{
			TutorialBackground.AddObjToTop(_evolveContent, false);
			TutorialBackground.Show(0.2f);
			DialoguePlayer.NextFrameButtonEnabled = true;
			DialoguePlayer.OnFrameChanged += OnFrameChangeHandler;
		}

		private void OnFrameChangeHandler (int obj)
		{
			// On the first frame change the overlay fades out, and its callback OnContentHide
			// lifts the materials.
			if (_frameCounter == 0)
			{
				TutorialBackground.Hide(0.2f, false, OnContentHide);
			}
			
			// The second frame change locks the next-frame button and hands off to the evolve
			// button.
			if (_frameCounter == 1)
			{
				DialoguePlayer.NextFrameButtonEnabled = false;
				DialoguePlayer.OnFrameChanged -= OnFrameChangeHandler;
				TutorialBackground.Hide(0.2f, false, ShowEvolveButton);
			}
			
			_frameCounter++;
		}

		private void OnContentHide ()
		{
			TutorialBackground.AddObjToTop(new []{_materialsForEvolve}, false);
			TutorialBackground.Show(0.2f);
		}

		private void ShowEvolveButton ()
		{
			float offset = _evolveButton.GetComponent<Collider>().bounds.size.y / 2f;
			TutorialBackground.AddArrow(_evolveButton.transform.position, offset, ArrowDirection.Down);
			
			TutorialBackground.AddObjToTop(new []{_evolveButton.transform}, true);
			TutorialBackground.Show(0.4f);
			
			_evolveButton.OnClick += OnEvolveClickHandler;
		}

		private void OnEvolveClickHandler ()
		{
			_evolveButton.OnClick -= OnEvolveClickHandler;
			// Evolve is marked complete as soon as the button is clicked, before the evolve
			// completes.
			TutorialProxy.UpdateTutorial(TutorialGroup.Evolve);
			TutorialBackground.Hide(0.2f);
			// The NPC window slides to the bottom, and once it has moved, OnMoveDialog plays the
			// next frame.
			DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Bottom, -5.0f, true, OnMoveDialog);
			_evolveScreen.OnEvolveCompleteAction += OnEvolveComplete;
			// The overlay collider is off while the evolve plays (its continue button takes the
			// tap) and turned back on when it completes.
			TutorialBackground.Collider.enabled = false;
		}

		private void OnMoveDialog()
		{
			DialoguePlayer.PlayNextFrame();
		}

		/// <summary>
		/// Completes only after the evolve screen has shown the evolved card.
		/// </summary>
		private void OnEvolveComplete ()
		{
			_evolveScreen.OnEvolveCompleteAction -= OnEvolveComplete;
			TutorialBackground.Collider.enabled = true;
			DialoguePlayer.HideNpc(true);
			RaiseCompletedEvent(true);
		}
	}
}
