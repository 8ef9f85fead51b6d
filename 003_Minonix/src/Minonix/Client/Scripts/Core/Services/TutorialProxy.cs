/*
 * Keeps the user's completed-tutorial set in App.UserInfo in step with the server. Every progress
 * change edits the local CompletedTutorials first, then sends the whole set to
 * UpdateTutorialProgress as a comma-separated list of the enum's integer values. The local change
 * remains whichever way the server answers. The bulk-completion methods chain a CompleteTutorial
 * call after a successful progress update and report true only when both calls succeed.
 * CompleteBaseTutorial guards on the TutorialComplete flag and fires a statistics event on
 * success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Tutorials;
using Minonix.Client.Core;
using Minonix.Client.Core.Services;
using Minonix.Client.Network;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Minonix.Core.Logger;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Singleton = Minonix.Client.Core.Singleton;
using Logger = Minonix.Utils.Logger.LogService;

namespace Minonix.Client.Scripts.Core.Services {
    public class TutorialProxy : ITutorialProxy {
        #region Inject

        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }

        [UsedImplicitly]
        [Inject]
        public SendStatisticEventSignal SendStatisticEventSignal { get; set; }

        #endregion

        /// <summary>
        /// Empties the local set and sends an empty progress string; the outcome is only logged,
        /// and no caller is notified.
        /// </summary>
        public void DropTutorial() {
            App.UserInfo.CompletedTutorials.Clear();
            Singleton.MonoSingleton<NetworkManager>.Instance.UpdateTutorialProgress(string.Empty,
                response => Logger.Log(this, LogType.Tutorial, "Drop tutorial succeed"),
                failed => Logger.Error(this, LogType.Tutorial, "Drop tutorial failed: {0}", failed));
        }

        /// <summary>
        /// Marks every TutorialGroup as completed. Clearing first keeps each group in the set
        /// exactly once.
        /// </summary>
        public void CompleteAllTutorials(Action<bool> complete) {
            App.UserInfo.CompletedTutorials.Clear();

            foreach (var e in Enum.GetValues(typeof(TutorialGroup))) {
                App.UserInfo.CompletedTutorials.Add((TutorialGroup)e);
            }

            // For example, groups with values 0, 1 and 2 become the string "0,1,2".
            var serverSyncStr = string.Join(",", App.UserInfo.CompletedTutorials.Select(e => ((int)e).ToString()).ToArray());
            Singleton.MonoSingleton<NetworkManager>.Instance.UpdateTutorialProgress(serverSyncStr, success => {
                // CompleteTutorial runs only after the progress update succeeds, so a failed
                // update never reaches it.
                Singleton.MonoSingleton<NetworkManager>.Instance.CompleteTutorial(completeSucceed => {
                    Logger.Log(this, LogType.Tutorial, "Complete succeed turtorial");
                    complete(true);
                },
                status => {
                    Logger.Error(this, LogType.Tutorial, "Complete tutorial failed: {0}", status);
                    complete(false);
                });
            },
            status => {
                Logger.Error(this, LogType.Tutorial, "Update tutorial progress failed: {0}", status);
                complete(false);
            });
        }

        /// <summary>
        /// Works like CompleteAllTutorials, except that the server string omits two groups.
        /// </summary>
        public void CompleteBaseTutorials(Action<bool> complete) {
            App.UserInfo.CompletedTutorials.Clear();

            foreach (var e in Enum.GetValues(typeof(TutorialGroup))) {
                App.UserInfo.CompletedTutorials.Add((TutorialGroup)e);
            }

            // Obelisk and PvpTutorial are filtered out of the string sent to the server even
            // though they stay in the local set.
            var serverSyncStr = string.Join(",", App.UserInfo.CompletedTutorials
                .Where(returns => returns != TutorialGroup.Obelisk && returns != TutorialGroup.PvpTutorial)
                .Select(e => ((int)e).ToString()).ToArray());
            Singleton.MonoSingleton<NetworkManager>.Instance.UpdateTutorialProgress(serverSyncStr, success => {
                Singleton.MonoSingleton<NetworkManager>.Instance.CompleteTutorial(completeSucceed => {
                    Logger.Log(this, LogType.Tutorial, "Complete succeed turtorial");
                    complete(true);
                },
                status => {
                    Logger.Error(this, LogType.Tutorial, "Complete tutorial failed: {0}", status);
                    complete(false);
                });
            },
            status => {
                Logger.Error(this, LogType.Tutorial, "Update tutorial progress failed: {0}", status);
                complete(false);
            });
        }

        /// <summary>
        /// Toggles one tutorial: it is removed if already completed and added otherwise. The
        /// resulting set is then synced, and the callback is optional.
        /// </summary>
        public void CompleteTutorialConsole(TutorialGroup tutorial, Action<bool> complete) {
            if (App.UserInfo.CompletedTutorials.Contains(tutorial)) {
                App.UserInfo.CompletedTutorials.Remove(tutorial);
            }
            else {
                App.UserInfo.CompletedTutorials.Add(tutorial);
            }

            var serverSyncStr = string.Join(",", App.UserInfo.CompletedTutorials.Select(e => ((int)e).ToString()).ToArray());
            Singleton.MonoSingleton<NetworkManager>.Instance.UpdateTutorialProgress(serverSyncStr,
                success => {
                    if (complete != null) {
                        complete(true);
                    }
                },
                status => {
                    Logger.Error(this, LogType.Tutorial, "Complete tutorial console failed: {0}", status);
                    if (complete != null) {
                        complete(false);
                    }
                });
        }

        public void UpdateTutorial(TutorialGroup tutorial, Action<bool> complete = null) {
            // An already completed tutorial reports success immediately without a server request,
            // which also keeps duplicates out of the set.
            if (App.UserInfo.CompletedTutorials.Contains(tutorial)) {
                if (complete != null) {
                    complete(true);
                }
                return;
            }

            App.UserInfo.CompletedTutorials.Add(tutorial);
            var serverSyncStr = string.Join(",", App.UserInfo.CompletedTutorials.Select(e => ((int)e).ToString()).ToArray());
            Singleton.MonoSingleton<NetworkManager>.Instance.UpdateTutorialProgress(serverSyncStr,
                success => {
                    Logger.Log(this, LogType.Tutorial, "Update tutorial progress succeed");
                    if (complete != null) {
                        complete(true);
                    }
                },
                status => {
                    Logger.Error(this, LogType.Tutorial, "Update tutorial progress failed: {0}", status);
                    if (complete != null) {
                        complete(false);
                    }
                });
        }

        /// <summary>
        /// Returns at once, calling neither callback, when the flag is already set.
        /// </summary>
        public void CompleteBaseTutorial(Action succeed, Action failed) {
            if (App.UserInfo.TutorialComplete) {
                return;
            }

            // The flag is set before the request is sent, so repeated calls while the request is
            // pending return early. It stays set even if the request fails.
            App.UserInfo.TutorialComplete = true;

            Logger.Log(this, LogType.Tutorial, "Try complete tutorial");
            Singleton.MonoSingleton<NetworkManager>.Instance.CompleteTutorial(completeSucceed => {
                Logger.Log(this, LogType.Tutorial, "Complete tutorial succeed");
                SendStatisticEventSignal.Dispatch(StatisticsEventType.TutorialComplete, "n");

                if (succeed != null) {
                    succeed();
                }
            }, status => {
                Logger.Error(this, LogType.Tutorial, "Complete tutorial failed: {0}", status);
                if (failed != null) {
                    failed();
                }
            });
        }
    }
}
