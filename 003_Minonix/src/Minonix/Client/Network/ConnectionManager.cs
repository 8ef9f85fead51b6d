/*
 * Tracks whether the game session is connected and reacts when it closes, using a lost-connection
 * popup created once in OnAwake. OnAwake must run before any popup is shown, because it creates
 * the popup and subscribes to the NetworkManager session events that drive IsConnected and the
 * close handling. Depending on the close reason, the player is sent to the Auth scene directly,
 * through the popup, or not at all.
 */
using System;
using Minonix.Client.Battle;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.NoConnectionPopup;
using Minonix.Client.Scene;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Minonix.Client.Network
{
    public class ConnectionManager : MonoSingleton<ConnectionManager>
    {
        private LostConnectionPopUp _lostConnectionPopUp;
        public bool IsConnected { get; private set; }

        public void Initialize()
        {
        }

        public void ShowNoConnectionPopup(Action callback)
        {
            _lostConnectionPopUp.Show(callback);
        }

        /// <summary>
        /// Each attempt waits for the player to dismiss the popup, then shows the loading indicator
        /// and retries. A failure with error false calls Relogin again, whose first step hides the
        /// indicator before the popup reappears. With error true, the retries stop and the Auth
        /// scene loads.
        /// </summary>
        public void Relogin(Action succeed)
        {
            NetworkLoading.Hide();
            ShowNoConnectionPopup(() =>
            {
                NetworkLoading.Show();
                NetworkManager.Instance.ReLogin(() =>
                {
                    if (succeed != null)
                        succeed();
                    NetworkLoading.Hide();
                }, error =>
                {
                    if (error)
                        LoadAuth();
                    else 
                        Relogin(succeed);
                });
            });
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            var loadedRes = Resources.Load<LostConnectionPopUp>("Prefabs/Popups/LostConnectionPopup");
            _lostConnectionPopUp = Instantiate<LostConnectionPopUp>(loadedRes);
            // DontDestroyOnLoad keeps this one popup instance alive across scene loads, such as
            // the Auth load its own callback triggers. It stays inactive until Show is called.
            DontDestroyOnLoad(_lostConnectionPopUp);
            _lostConnectionPopUp.Deactivate();
            NetworkManager.Instance.SessionClosed += OnSessionClosed;
            NetworkManager.Instance.SessionOpened += OnSessionOpened;
        }

        protected override void OnReleaseResource()
        {
            if (NetworkManager.Instance == null)
                return;
            NetworkManager.Instance.SessionClosed -= OnSessionClosed;
            NetworkManager.Instance.SessionOpened -= OnSessionOpened;
        }

        private void OnSessionOpened(global::Motor.Client.Network.Event.SessionOpenedEvent sessionOpenedEvent)
        {
            IsConnected = true;
        }

        private void OnSessionClosed(SessionClosed sessionClosed)
        {
            IsConnected = false;
            // A timeout during an unfinished campaign battle in the Battle scene only logs and
            // returns, leaving views and the scene untouched. Timeouts anywhere else fall through
            // to the switch.
            if(sessionClosed.Reason == SessionClosed.ReasonClosed.SessionTimeout &&
                SceneManager.GetActiveScene().name == "Battle" && App.Instance.BattleSettings.BattleType == BattleType.Campaign &&
                !BattleGame.Instance.BattleEnd)
            {
                Debug.LogError("No internet.");
                return;
            }

            switch (sessionClosed.Reason)
            {
                // Bye goes straight to Auth without the popup, while Error and SessionTimeout load
                // Auth only after the popup is dismissed. ModelUpdated and Maintenance only leave
                // IsConnected false, and any other reason throws.
                case SessionClosed.ReasonClosed.Bye:
                    ViewManager.Instance.CloseAllViews(true);
                    SceneLoader.Instance.LoadSceneImmediately("Auth");
                    break;
                case SessionClosed.ReasonClosed.Error:
                    ViewManager.Instance.CloseAllViews(true);
                    ShowNoConnectionPopup(LoadAuth);
                    break;
                case SessionClosed.ReasonClosed.SessionTimeout:
                    ViewManager.Instance.CloseAllViews(true);
                    ShowNoConnectionPopup(LoadAuth);
                    break;
                case SessionClosed.ReasonClosed.ModelUpdated:
                case SessionClosed.ReasonClosed.Maintenance:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void LoadAuth()
        {
            SceneLoader.Instance.LoadSceneImmediately("Auth");
        }
    }
}
