/*
 * Runs a map tutorial step that plays a named dialogue, lifts one quest marker above the tutorial
 * overlay with an arrow beside it, and waits for the player to select that marker. Run saves the
 * marker's world position, moves the marker into the tk2d camera's space and onto the UI layer,
 * and subscribes to its selection. The handler puts the position and layer back and hides the
 * overlay. OnHide then either finishes the dialogue first, when _endDialog is set, or completes
 * the step at once.
 */
using System;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Animation;
using Minonix.Client.Gui.Widgets;
using Minonix.Client.Map;
using Minonix.Client.Core;
using Minonix.Client.Utils;
using UnityEngine;

namespace Assets.Scripts.Tutorials.Session1.Map
{
	public class SelectMissionStep : BaseTutorialStep
	{
		[SerializeField] private MapNavigation _mapNavigation;
		[SerializeField] private Camera _camera;
		[SerializeField] private Camera _tk2dCamera;
		[SerializeField]
		private string _dialogName;
		[SerializeField]
		private int _markerIndex;
		[SerializeField]
		private bool _endDialog;

		private QuestMarker _questMarker;
		private Vector3 _questPosition;

		public override void Run(Action action = null)
		{
			var dialogue = Resources.Load<Dialogue>("Dialogues/" + _dialogName);
			DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Bottom, -4.2f);
			DialoguePlayer.Play(dialogue);

			DialoguePlayer.NextFrameButtonEnabled = false;
			DialoguePlayer.BackgroundEnabled = false;

			_questMarker = _mapNavigation.GetMarker(_markerIndex);
			// Saved before the marker is moved below, so the selection handler can put it back.
			_questPosition = _questMarker.transform.position;

			// The main camera's world point becomes a screen point and then a tk2d world point, so
			// the marker keeps its place on screen while the tk2d camera draws it.
			var vec = _camera.WorldToScreenPoint(_questPosition);
			var cameraPoint = _tk2dCamera.ScreenToWorldPoint(vec);

			float offset = _questMarker.GetComponent<Collider>().bounds.size.y / 2f;
			TutorialBackground.AddArrow(cameraPoint, offset, ArrowDirection.Right);

			// Layer 5 is Unity's built-in UI layer, and the handler later sets Default layer 0.
			_questMarker.gameObject.SetLayerRecursively(5);
			_questMarker.transform.position = cameraPoint;

			TutorialBackground.AddObjToTop(new[] {_questMarker.transform}, false);
			TutorialBackground.Show(0.4f);
			_questMarker.OnSelect += QuestMarkerSelectedHandler;
		}

		private void QuestMarkerSelectedHandler(QuestMarker questMarker)
		{
			// Unsubscribing first means only the first selection ends the step.
			_questMarker.OnSelect -= QuestMarkerSelectedHandler;
			_questMarker.SetEnabled(false);
			TutorialBackground.Hide(0.3f, false, OnHide);
			_questMarker.transform.position = _questPosition;
			_questMarker.gameObject.SetLayerRecursively(0);
		}

		private void OnHide ()
		{
			if (_endDialog)
			{
				DialoguePlayer.onEnd += DialoguePlayerOnEnd;
				DialoguePlayer.FinishDialogue();
				return;
			}
			RaiseCompletedEvent(true);
		}

		private void DialoguePlayerOnEnd (DialoguePlayer dialoguePlayer)
		{
			DialoguePlayer.onEnd -= DialoguePlayerOnEnd;
			RaiseCompletedEvent(true);
		}
	}
}
