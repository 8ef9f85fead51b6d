/*
 * StrangeIoC mediator linking the settings screen to scene loading. It subscribes to the view's
 * back-to-menu signal on registration and unsubscribes before base removal. The handler loads the
 * level named First through LoadingNew and then calls LoadingNew.Hide.
 */
using System;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views;
using Minonix.Client.Gui.Views.Popup;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Common.Types;
using UnityEngine;
using strange.extensions.mediation.impl;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.New;
using UnityEngine.SceneManagement;
using Minonix.Client.Gui.Views.Popup.NoConnectionPopup;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Assets.Scripts.Gui.Views.ViewManager.PopupVO;
using Object = UnityEngine.Object;

namespace Minonix.Client.Gui.Views.Screens
{
	public class SettingsScreenMediator : Mediator
    {
        [Inject]
		public SettingsScreenView View { get; set; }
        [Inject]
        public IDataService DataService { get; set; }

        public override void OnRegister()
		{
            base.OnRegister();

            View.BackToMenuButtonClickSignal.AddListener(BackToMenuButtonClickHandler);
        }

        /// <summary>
        /// Removing the listener keeps the view's signal from calling into a mediator that has been
        /// removed.
        /// </summary>
        public override void OnRemove()
        {
            View.BackToMenuButtonClickSignal.RemoveListener(BackToMenuButtonClickHandler);
            base.OnRemove();
        }
        
        private void BackToMenuButtonClickHandler()
        {
            LoadingNew.LoadLevel("First");
            LoadingNew.Hide();
        }
    }
}
