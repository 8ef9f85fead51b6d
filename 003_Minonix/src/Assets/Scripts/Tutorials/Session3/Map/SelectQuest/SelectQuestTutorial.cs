/*
 * Locks the map camera and disables the listed UI items while the tutorial runs, then restores
 * both on completion. A camera left unassigned is skipped, but the item array is looped without a
 * null check, so it has to be set.
 */
using Minonix.Client.Map;
using System;
using UnityEngine;

namespace Assets.Scripts.Tutorials.Session3.Map.SelectQuest
{
    public class SelectQuestTutorial : BaseTutorial
    {
        [SerializeField]
        private OrthoCameraController _mapCameraController;

        [SerializeField]
        private tk2dUIItem[] _disableUiItems;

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
            // The base completion runs first, and only then are the camera and items released.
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
