/*
 * Chest tutorial that starts only once the WorldMap group is complete; otherwise Run does nothing.
 * While it runs, it locks the map camera (if one is assigned) and disables the listed UI items.
 * Completion restores both after the base completion logic.
 */
using Minonix.Client.Core;
using Minonix.Client.Map;
using JetBrains.Annotations;
using System;
using UnityEngine;

namespace Assets.Scripts.Tutorials.Session5
{
    public class ChestRewardTutorial : BaseTutorial
    {
        [SerializeField]
        private OrthoCameraController _mapCameraController;

        [SerializeField]
        private tk2dUIItem[] _disableUiItems;

        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }

        public override void Run(Action action = null)
        {
            // A failed gate neither starts the tutorial nor invokes action.
            if (App.UserInfo.IsTutorialComplete(TutorialGroup.WorldMap))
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
