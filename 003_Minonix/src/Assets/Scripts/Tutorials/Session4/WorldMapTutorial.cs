/*
 * Map tutorial that starts only after StartSecondMission is complete: otherwise Run does nothing.
 * While it runs, the map camera is locked (if one is assigned) and the listed UI items are
 * disabled; completion undoes both after the base completion logic.
 */
using Minonix.Client.Core;
using Minonix.Client.Map;
using JetBrains.Annotations;
using System;
using UnityEngine;

namespace Assets.Scripts.Tutorials.Session4
{
    public class WorldMapTutorial : BaseTutorial
    {
        [SerializeField]
        private OrthoCameraController _mapCameraController;

        [SerializeField]
        private tk2dUIItem[] _disableUiItems;

        /// <summary>
        /// Injected dependency; Run reads UserInfo from it, so it has to be set before Run.
        /// </summary>
        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }

        public override void Run(Action action = null)
        {
            // When the gate fails, this override never passes on or invokes action.
            if (App.UserInfo.IsTutorialComplete(TutorialGroup.StartSecondMission))
            {
                base.Run(action);
            }
        }

        protected override void OnStart(Action action = null)
        {
            if (_mapCameraController != null)
            {
                _mapCameraController.IsLockedMove = true;
            }

            foreach (var item in _disableUiItems)
            {
                item.enabled = false;
            }
        }

        protected override void OnComplete()
        {
            base.OnComplete();

            if (_mapCameraController != null)
            {
                _mapCameraController.IsLockedMove = false;
            }

            foreach (var item in _disableUiItems)
            {
                item.enabled = true;
            }
        }
    }
}
