/*
 * Gates the obelisk tutorial on the user's progress and locks the map while it runs. Run starts
 * the base tutorial only for an unfinished obelisk group, and first marks obelisk as the tutorial
 * service's current specific group. OnStart freezes camera movement and disables the listed UI
 * items. OnComplete runs the base completion and then reverses both.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Map;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using UnityEngine;

namespace Assets.Scripts.Tutorials.Session2.Map.Obelisks
{
    using System;

    class ObeliskTutorial : BaseTutorial
    {
        [SerializeField] private OrthoCameraController _mapCameraController;
        /// <summary>
        /// UI items disabled for the whole tutorial and re-enabled in OnComplete; the loops do not
        /// null-check the array, so it must be assigned.
        /// </summary>
        [SerializeField] private tk2dUIItem[] _disableUiItems;
        [SerializeField] private TutorialService _tutorialService;

        [UsedImplicitlyAttribute]
        [Inject]
        public IApp App { get; set; }

        [UsedImplicitlyAttribute]
        [Inject]
        public ISettings Settings { get; set; }

        public override void Run(Action action = null)
        {
            // Runs while the group is unfinished, when the user flag allows it or it is already the
            // current specific group.
            if (!App.UserInfo.IsTutorialComplete(TutorialGroup.Obelisk) && (App.UserInfo.ShowObeliskTutorial ||
                _tutorialService.CurrentSpecificTutorialGroup == TutorialGroup.Obelisk))
            {
                // Set before base.Run, so a later Run passes the check through the current-group
                // clause even if the user flag is off.
                _tutorialService.CurrentSpecificTutorialGroup = TutorialGroup.Obelisk;
                base.Run(action);
            }
        }

        protected override void OnStart(Action action = null)
        {
            // The camera controller is optional; without it only the UI items are locked.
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
            // Base completion runs before the map is unlocked.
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
