/*
 * Finishes user start-up by asking for the mailbox count and, outside a PvP session, the player's
 * clan. Only when both answers are in does it set the clan news markers, mark tutorial groups the
 * player's progress already passes, show the scene loader and release itself. The two flags are
 * the only state the callbacks share, and Callback is the one place that checks them.
 */
using Assets.Scripts.Tutorials;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Notifications;
using Minonix.Client.Scene;
using Minonix.Client.Scripts.Core.Services;
using Motor.Protocol.Messages;
using strange.extensions.command.impl;
using UnityEngine;

namespace Minonix.Client.Common.Controllers
{
    public class OnUserInitCommand : Command
    {
        private bool _getMail;
        private bool _getMyClan;

        [Inject]
        public ITutorialProxy TutorialProxy { get; set; }

        [Inject]
        public IMailBoxService MailBoxService { get; set; }

        [Inject]
        public IApp App { get; set; }

        [Inject]
        public IDataService DataService { get; set; }

        [Inject]
        public IClanService ClanService { get; set; }

        public override void Execute()
        {
            // Retain keeps the command alive after Execute returns, so the asynchronous callbacks
            // can still reach Callback and Release.
            Retain();

            _getMail = false;
            _getMyClan = false;

            MailBoxService.GetMailBoxCount(f =>
            {
                _getMail = true;
                Callback();
            });

            // With a PvP session present no clan request is made, and the flag is set at once so
            // Callback is not left waiting for it.
            if (App.PvpSession == null)
            {
                ClanService.GetMyClan(() =>
                {
                    _getMyClan = true;
                    Callback();
                });
            }
            else
            {
                _getMyClan = true;
                Callback();
            }
        }

        /// <summary>
        /// Runs after each answer; the call that finds one flag still false does nothing, and the
        /// call that completes the pair runs the follow-up work once.
        /// </summary>
        private void Callback()
        {
            if (_getMail && _getMyClan)
            {
                SetNews();
                AutoFillTutorial();
                
                SceneLoader.Instance.Show();
                
                Release();
            }
        }

        /// <summary>
        /// Each check marks a group through the proxy when progress already shows it reached, e.g.
        /// four or more guardians in the current champion's deck for DeckGuardian.
        /// </summary>
        private void AutoFillTutorial()
        {
            if (App.UserInfo.IsTutorialComplete(TutorialGroup.DeckGuardian) == false 
                && DataService.GetDeckGuardians(App.UserInfo.UserChampions.CurrentChampion).Count > 3)
            {
                TutorialProxy.UpdateTutorial(TutorialGroup.DeckGuardian, null);
            }

            // Three or more completed missions update EnterToFirstBattle while exactly two update
            // StartSecondMission, so at most one of these runs per call.
            if (App.UserInfo.CampaignProgress.CompletedMissionIds.Count > 2
                && App.UserInfo.IsTutorialComplete
                    (TutorialGroup.EnterToFirstBattle) == false)
            {
                TutorialProxy.UpdateTutorial(TutorialGroup.EnterToFirstBattle, null);
            }

            if (App.UserInfo.CampaignProgress.CompletedMissionIds.Count == 2 && App.UserInfo.IsTutorialComplete
                    (TutorialGroup.StartSecondMission) == false)
            {
                TutorialProxy.UpdateTutorial(TutorialGroup.StartSecondMission, null);
            }
            
            if (App.PvpInfo != null && App.PvpInfo.Score > 5 && App.UserInfo.IsTutorialComplete
                    (TutorialGroup.PvpTutorial) == false)
            {
                TutorialProxy.UpdateTutorial(TutorialGroup.PvpTutorial, null);
            }

            // If every base tutorial step is done but the overall flag is not yet set, the base
            // tutorial is completed here.
            if (App.UserInfo.TutorialComplete == false  
                && App.UserInfo.BaseTutorialCompleted)
            {
                TutorialProxy.CompleteBaseTutorial(null, null);
            }
        }

        private void SetNews()
        {
            // For clan and for clan raids alike, a missing open key adds the marker key and an
            // existing open key deletes it.
            if (PlayerPrefs.HasKey(NewsNotification.SubscriberType.OpenClan.ToString()) == false)
            {
                AddToCache(NewsNotification.SubscriberType.Clan.ToString());
            }
            else
            {
                PlayerPrefs.DeleteKey(NewsNotification.SubscriberType.Clan.ToString());
            }

            if (PlayerPrefs.HasKey(NewsNotification.SubscriberType.OpenClanRaid.ToString()) == false)
            {
                AddToCache(NewsNotification.SubscriberType.ClanRaids.ToString());
            }
            else
            {
                PlayerPrefs.DeleteKey(NewsNotification.SubscriberType.ClanRaids.ToString());
            }
        }

        /// <summary>
        /// Writes and saves only a missing key, so an existing marker is left untouched; the stored
        /// value is the key's own name.
        /// </summary>
        private void AddToCache(string value)
        {
            if (PlayerPrefs.HasKey(value) == false)
            {
                PlayerPrefs.SetString(value, value);
                PlayerPrefs.Save();
            }
        }
    }
}
