/*
 * Gates the map's evolve tutorial and freezes parts of the screen while it runs. OnStart locks
 * camera movement, if a camera controller is assigned, and disables every listed UI item;
 * OnComplete re-enables both after the base completion logic.
 */
using Assets.Scripts.Tutorials.Session2.Map.Evolve;
using Minonix.Client.Core;
using Minonix.Client.Map;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Tutorials.Session2.Map.Evolve
{
	internal class EvolveTutorial : BaseTutorial
	{
		[SerializeField]
		private OrthoCameraController _mapCameraController;

		[SerializeField]
		private TutorialServiceStarter _tutorialServiceStarter;

		[SerializeField]
		private tk2dUIItem[] _disableUiItems;

		[Inject]
		public IApp App { get; set; }

		public override void Run(Action action = null)
		{
			// Both flags are needed: a user still before upgrade, or already past evolve, skips to
			// the next tutorial.
			if (App.UserInfo.IsTutorialComplete(TutorialGroup.Upgrade) && !App.UserInfo.IsTutorialComplete(TutorialGroup.Evolve))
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
			if (_mapCameraController != null)
			{
				_mapCameraController.IsLockedMove = true;
			}
			foreach (tk2dUIItem uiItem in _disableUiItems)
			{
				uiItem.enabled = false;
			}
		}

		protected override void OnComplete()
		{
			base.OnComplete();
			if (_mapCameraController != null)
			{
				_mapCameraController.IsLockedMove = false;
			}
			foreach (tk2dUIItem uiItem in _disableUiItems)
			{
				uiItem.enabled = true;
			}
		}
	}
}
