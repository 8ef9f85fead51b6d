/*
 * Runs the upgrade tutorial only after the deck-guardian group is done and while the upgrade group
 * is not; otherwise it hands over to the next tutorial through the starter. While it runs, it
 * locks camera movement and disables the listed UI items, and it restores both after the base
 * completion.
 */
using Minonix.Client.Core;
using Minonix.Client.Map;
using JetBrains.Annotations;
using System;
using UnityEngine;

namespace Assets.Scripts.Tutorials.Session2.Map.Upgrade
{
    class UpgradeTutorial : BaseTutorial
    {
        [SerializeField] private OrthoCameraController _mapCameraController;
        [SerializeField] private TutorialServiceStarter _tutorialServiceStarter;
        /// <summary>
        /// UI items disabled during the tutorial; the loops do not null-check the array, so it must
        /// be assigned.
        /// </summary>
        [SerializeField] private tk2dUIItem[] _disableUiItems;

        [UsedImplicitlyAttribute]
        [Inject]
        public IApp App { get; set; }

        public override void Run(Action action = null)
        {
            if (App.UserInfo.IsTutorialComplete(TutorialGroup.DeckGuardian) && !App.UserInfo.IsTutorialComplete(TutorialGroup.Upgrade))
            {
                base.Run(action);
            }
            else
            {
                // Covers both skip cases: deck-guardian not yet done, or upgrade already done.
                _tutorialServiceStarter.RunNextTutorial();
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
            // Base completion runs before the camera and UI items are released.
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
