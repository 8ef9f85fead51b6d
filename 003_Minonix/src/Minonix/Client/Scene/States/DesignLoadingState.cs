/*
 * Runs three loading actions in sequence through an ActionQueue: the design model, localization,
 * and bundles from OBB. Each action maps its progress onto its own slice of the shared bar,
 * covering 6 to 15 in total. After the queue finishes it requests user initialization from the
 * server. On success it initializes the user, sends a Login statistic and, if a PvP session is
 * pending, redirects the door sequence to Battle and sets up the battle. It then signals
 * DesignLoadingCompleted.
 */
using System;
using Minonix.Client.Actions;
using Minonix.Client.Actions.Signals;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui;
using Minonix.Client.Network;
using Minonix.Client.Scene;
using Minonix.Client.Scene.States;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.Scripts.Scene.States;
using Minonix.Client.Statistics;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Minonix.Client.Utils.ActionQueue;
using Minonix.Utils.Logger;
using Motor.Protocol.Messages;
using SmartLocalization;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Scene.States
{
    public sealed class DesignLoadingState : ProgressState
    {
        private ActionQueue _actions;
        private SendStatisticEventSignal _sendStatisticEventSignal;
        private DesignModelLoadedSignal _designModelLoadedSignal;

        public DesignLoadingState(IDownloadingProgressBar progressBar)
            : base(progressBar)
        {
        }

        protected override void OnInitialize()
        {
            var injectionBinder = GuiBootstrap.Instance.GuiContext.injectionBinder;
            _sendStatisticEventSignal = injectionBinder.GetInstance<SendStatisticEventSignal>();
            _designModelLoadedSignal = injectionBinder.GetInstance<DesignModelLoadedSignal>();

            _actions = new ActionQueue();
            _actions.Add(new LoadDesignModelAction(App.Instance.Endpoints.DesignModel.AbsoluteUri,
                                                   App.Instance.Settings.Hash,
                                                   OnDesignModelProgressChanged,
                                                   OnDesignModelLoaded));

            _actions.Add(new LoadLanguageAction(App.Instance.Endpoints.Localization.AbsoluteUri + "lang_{0}.zip",
                                                App.Instance.Settings.LocalizationHash,
                                                OnLoadLocalization, OnLocalizationLoaded));

            _actions.Add(new LoadBundlesFromObbAction(OnLoadBundleFromObb));

            _actions.Start(OnAssetbundleLoadingFinished);
        }

        private void OnDesignModelLoaded(object o)
        {
            _designModelLoadedSignal.Dispatch();
        }

        private void OnDesignModelProgressChanged(float progress)
        {
            // Maps action progress 0 to 1 onto 6 to 9. For example, 0.5 gives 6 + ceil(1.5) = 8.
            ProgressBar.Progress = 6 + Mathf.CeilToInt(progress * 3);
        }

        /// <summary>
        /// Despite its name, this is the completion callback for the whole queue, so it runs after
        /// all three actions.
        /// </summary>
        private void OnAssetbundleLoadingFinished()
        {
            NetworkManager.Instance.UserInit(OnUserInitSucceed, OnUserInitFailed);
        }

        private void OnUserInitSucceed(InitUserProfileSuccess response)
        {
            App.Instance.InitUser(response);

            _sendStatisticEventSignal.Dispatch(StatisticsEventType.Login);

            if (App.Instance.PvpSession != null)
            {
                // Redirects the door machine's scene load from Map to Battle before the work
                // machine moves on.
                SceneLoader.Instance.PendingPvp();

                var pvpMap = new PvpSearchCompleted
                {
                    Area = App.Instance.PvpSession.Area,
                    You = App.Instance.PvpSession.You,
                    Opponent = App.Instance.PvpSession.Opponent,
                    Seed = App.Instance.PvpSession.Seed,
                };

                // BattleSettings is cleared before InitializeBattle builds the battle from the
                // pending session.
                App.Instance.BattleSettings = null;

                var battleService = new BattleService();
                battleService.InitializeBattle(pvpMap, true);
            }

            // Reached on both the PvP and normal paths. In LoadMap this command leads to
            // LoadingState.
            StateMachine.Transition(SceneStateCommand.DesignLoadingCompleted);
        }

        private void OnUserInitFailed(InitUserProfileFail statusCode)
        {
            LogService.Warning(this, LogType.Loading, "User init failed wit status {0}", statusCode);
            // In LoadMap this leads to a WaitState, and WaitCompleted from there goes back to
            // login.
            StateMachine.Transition(SceneStateCommand.DesignLoadingFailed);
        }

        private void OnLoadLocalization(float progress)
        {
            // Maps localization progress onto 9 to 12, starting where the design model's slice
            // ends.
            ProgressBar.Progress = 9 + Mathf.CeilToInt(progress * 3);
        }

        private void OnLocalizationLoaded(object result)
        {
            // The cast throws InvalidCastException if the action delivers anything other than a
            // string.
            LanguageManager.Instance.ChangeLanguageWithData((string)result, App.Instance.Settings.CurrentLanguage);

            LanguageManager.SetDontDestroyOnLoad();
        }

        private void OnLoadBundleFromObb(float progress)
        {
            // Maps OBB bundle progress onto 12 to 15, so AssetBundlesLoadingState can continue
            // from 15.
            ProgressBar.Progress = 12 + Mathf.CeilToInt(progress * 3);
        }
    }
}
