/*
 * Gates and frames the deck spell tutorial on the map: it runs only when the Evolve group is
 * complete and DeckSpell is not, and otherwise hands off to the next tutorial. While it runs, map
 * camera movement is locked and the listed UI items are disabled. OnComplete undoes both after the
 * base completion.
 */
using System;
using Minonix.Client.Core;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Views.Screens;
using UnityEngine;
using Minonix.Client.Map;

namespace Assets.Scripts.Tutorials.Session2.Map.DeckSpell
{
	internal class DeckSpellTutorial : BaseTutorial
	{
		[SerializeField] private OrthoCameraController _mapCameraController;
		[SerializeField] private TutorialServiceStarter _tutorialServiceStarter;
		[SerializeField] private tk2dUIItem[] _disableUiItems;

		[Inject]
		public IApp App { get; set; }
		
		
		public override void Run(Action action = null)
		{
			if (App.UserInfo.IsTutorialComplete(TutorialGroup.Evolve) &&
			    !App.UserInfo.IsTutorialComplete(TutorialGroup.DeckSpell))
			{
				base.Run(action);
			}
			else
			{
				_tutorialServiceStarter.RunNextTutorial();
			}
		}

		protected override void OnStart(Action action = null)
		{
			// The camera controller is optional, and without it only the UI items are disabled.
			if (_mapCameraController != null)
			{
				_mapCameraController.IsLockedMove = true;
			}

			foreach (var disableUiItem in _disableUiItems)
			{
				disableUiItem.enabled = false;
			}
		}
		
		protected override void OnComplete ()
		{
			// The base completion runs before the camera and UI items are released.
			base.OnComplete();
			if (_mapCameraController != null)
			{
				_mapCameraController.IsLockedMove = false;
			}
			
			foreach (var disableUiItem in _disableUiItems)
			{
				disableUiItem.enabled = true;
			}
		}
	}
}
