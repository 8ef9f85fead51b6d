/*
 * Shows the AskRevengePopup with the injected time span and opponent name. When the scene loader
 * is visible, it waits for LoadFinished before showing the popup. The popup is skipped when the
 * battle manager reports that an opponent search is in progress.
 */
using System;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.PvpRevenge;
using Minonix.Client.Network;
using Minonix.Client.Scene;
using JetBrains.Annotations;
using strange.extensions.command.impl;

namespace Minonix.Client.Common.Controllers
{
    public class OnAskRevengeCommand : Command
    {
        [Inject]
        public TimeSpan TimeSpan { get; set; }

        [Inject]
        public string OpponentName { get; set; }

        [UsedImplicitly, Inject]
        public IViewManager ViewManager { get; set; }

        public override void Execute()
        {
            if (SceneLoader.Instance.IsVisible)
            {
                SceneLoader.Instance.LoadFinished += OnHideLoading;
            }
            else
            {
                ShowPopup();
            }
        }

        private void OnHideLoading()
        {
            // Unsubscribing before showing the popup means later LoadFinished events do not open
            // it again for this command.
            SceneLoader.Instance.LoadFinished -= OnHideLoading;
            ShowPopup();
        }

        private void ShowPopup()
        {
            if (NetworkManager.Instance.BattleManager.IsOpponentSearched)
            {
                return;
            }

            ViewManager.AddViewToCurrent("AskRevengePopup",
                new AskRevengeVo
                {
                    TimeSpan = TimeSpan,
                    OpponentName = OpponentName
                });
        }
    }
}
