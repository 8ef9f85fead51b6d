/*
 * Keeps the clan artifact request panel in step with clan data. On enable it shows the loader,
 * asks the clan service for the player's clan info and listens for request and vote notifications.
 * Each of these starts the UpdateVotesStatistics coroutine, which turns App.ClanInfo's requests
 * into ArtifactRequestItem rows, puts the player's own request first and orders the rest. It then
 * pushes the rows, the request-button state and the votes left into the view. The view's request
 * signal opens the available-artifact popup, and OnDisable ends the subscriptions and running
 * coroutines.
 */
using System.Collections;
using System.Linq;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Gui.Views.Elements.Domain;
using Motor.Protocol.Messages;
using Network;
using Network.Publisher;
using Minonix.Client.Scripts.Core.Services;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

using Minonix.Client.Gui.Services;
using Minonix.Utils.Logger;

namespace Gui.Views.Screens.Clans.ClanInfo.ArtifactRequest
{
    public sealed class ClanArtifactRequestStatusMediator : Mediator
    {
        [Inject]
        [UsedImplicitly]
        public ClanArtifactRequestStatusView View { get; private set; }

        [Inject]
        [UsedImplicitly]
        public IApp App { get; private set; }

        [Inject]
        [UsedImplicitly]
        public ISettings Settings { get; private set; }

        [Inject]
        [UsedImplicitly]
        public IViewManager ViewManager { get; private set; }

        [Inject(PublisherType.MotorPublisher)]
        [UsedImplicitly]
        public INetworkPublisher NetworkPublisher { get; private set; }

        [Inject]
        [UsedImplicitly]
        public IClanModel ClanModel { get; private set; }

        [Inject]
        [UsedImplicitly]
        public IClanService ClanService { get; private set; }

        public override void OnRegister()
        {
            base.OnRegister();
            // Paired with the removal in OnRemove, so the view's signal holds no handler after the
            // mediator is removed.
            View.RequestSignal.AddListener(OnRequest);
        }

        public override void OnRemove()
        {
            View.RequestSignal.RemoveListener(OnRequest);
            base.OnRemove();
        }

        [UsedImplicitly]
        private void OnEnable()
        {
            if(ClanService != null)
            {
                // The loader stays on until UpdateVotesStatistics has filled the rows.
                View.Loader.SetActive(true);
                ClanService.GetMyClanInfo(OnGetMyClanInfoSuccess);
            }

            if (NetworkPublisher == null)
                return;
            NetworkPublisher.Subscribe<AskClanArtifactNotification>(OnAskClanNotification);
            NetworkPublisher.Subscribe<VoteForClanArtifactNotification>(OnVoteForClanArtifactNotification);
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            NetworkPublisher.Unsubscribe<AskClanArtifactNotification>(OnAskClanNotification);
            NetworkPublisher.Unsubscribe<VoteForClanArtifactNotification>(OnVoteForClanArtifactNotification);
            StopAllCoroutines();
        }

        private void OnRequest()
        {
            var dataMapper = new Popup.ArtifactRequestPopup.ArtifactRequestDataMapper();
            // Popup data is rebuilt from the current user info and settings on each click.
            var data = dataMapper.GetAvailableArtifactData(App.UserInfo, Settings);
            ViewManager.AddView("AvailableArtifactPopup", data);
        }

        private void OnGetMyClanInfoSuccess()
        {
            // Unity cannot start a coroutine on an inactive object, so the callback does nothing
            // if the panel was hidden while the request was pending.
            if (gameObject.activeInHierarchy) StartCoroutine(UpdateVotesStatistics());
        }

        private void OnAskClanNotification(AskClanArtifactNotification message)
        {
            StartCoroutine(UpdateVotesStatistics());
        }

        private void OnVoteForClanArtifactNotification(VoteForClanArtifactNotification message)
        {
            StartCoroutine(UpdateVotesStatistics());
        }

        private IEnumerator UpdateVotesStatistics()
        {
            yield return new WaitForEndOfFrame();
            // Without clan info the coroutine stops here and the loader is left as it was.
            if(App.ClanInfo == null)
                yield break;

            var artifacts = new System.Collections.Generic.List<Domain.ArtifactRequestItem>();
            foreach (var artifactRequestInfo in App.ClanInfo.ArtifactRequests)
            {
                var artifactId = artifactRequestInfo.ArtifactId;
                // Settings.BaseArtifacts is indexed by the request's ArtifactId to get the card
                // data.
                var artifactData = new ArtifactData(Settings.BaseArtifacts[artifactId]);
                // The name falls back to App.DefaultName when the requester is not among
                // MyClanMembers or has an empty name.
                var clanMemberModel = ClanModel.MyClanMembers
                                                      .FirstOrDefault(m => m.CharacterId == artifactRequestInfo.CharacterId);
                artifacts.Add(new Domain.ArtifactRequestItem
                {
                    RequestId = artifactRequestInfo.Id,
                    Artifact = artifactData,
                    CharacterId = artifactRequestInfo.CharacterId,
                    CharacterName = (clanMemberModel != null && !string.IsNullOrEmpty(clanMemberModel.Name)) ? clanMemberModel.Name : App.DefaultName,
                    VotesReceived = artifactRequestInfo.VotesReceived,
                    VoteAvailable = App.ClanInfo.VoteAvailable(artifactRequestInfo.Id, App.CurrentTime),
                    AlreadyVoted = App.ClanInfo.AlreadyVoted(artifactRequestInfo.Id, App.CurrentTime),
                    CharacterRequest = artifactRequestInfo.CharacterId == App.UserData.CharacterId,
                    CreateTime = artifactRequestInfo.Created
                });
            }

            LogService.Log(this, Minonix.Core.Logger.LogType.Clans, "Artifact request count: {0}", artifacts.Count);
            // True when any listed request belongs to the current character.
            var alreadyRequested = App.ClanInfo.ArtifactRequests != null &&
                                   App.ClanInfo.ArtifactRequests.Exists(r => r.CharacterId == App.UserData.CharacterId);
            // The request button is offered only if the last request was not made on today's date
            // and the player has no open request; EnableRequest then shows either the button or
            // the list.
            View.EnableRequest(App.ClanInfo.LastArtifactRequestTime.Date != App.CurrentTime.Date && alreadyRequested == false);

            var sortedArtifacts = new System.Collections.Generic.List<Domain.ArtifactRequestItem>();
            if (alreadyRequested)
            {
                // The player's own request is moved to the front; the loop breaks right after
                // Remove, so it never goes on enumerating the changed list.
                foreach (var artifactRequestItem in artifacts)
                {
                    if (artifactRequestItem.CharacterId == App.UserData.CharacterId)
                    {
                        sortedArtifacts.Add(artifactRequestItem);
                        artifacts.Remove(artifactRequestItem);
                        break;
                    }
                }
            }
            
            // Orders by creation day, earliest first, and within one day by higher vote ratio
            // first; for example on the same day 3/4 (0.75) comes before 2/5 (0.4).
            artifacts.Sort((first, second) =>
            {
                var createDateCompare = first.CreateTime.Date.CompareTo(second.CreateTime.Date);
                return createDateCompare == 0 ? -(((float)first.VotesReceived / first.Artifact.RequiredVotes).CompareTo((float)second.VotesReceived / second.Artifact.RequiredVotes)) : createDateCompare;
            });
            sortedArtifacts.AddRange(artifacts);
            View.UpdateArtifactRequests(sortedArtifacts);
            // For example, a limit of 5 votes a day with 2 counted for today shows 3.
            var votesLeft = App.Settings.ClanSettings.MaxArtifactVotesPerDay;
            if (App.ClanInfo != null)
                votesLeft -= App.ClanInfo.GetVotesCount(App.CurrentTime);
            View.UpdateVotesCount(votesLeft);
            View.Loader.SetActive(false);
        }
    }
}
