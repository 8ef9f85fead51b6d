/*
 * Fetches the inbox from the mail box service and rebuilds the mail box model. It then adds social
 * and clan-request details before raising OnGetMailBoxSignal. OnGetMailBox clears the model, turns
 * each non-null response collection into MailBoxVo rows and adds them all in one call. World-boss
 * and clan-boss rewards go into App.UserInfo instead of becoming rows. Next, CheckSocialData
 * applies the social users it already has and requests the missing ones. After that callback, or
 * right away when none are missing, CheckClanRequestData loads character info for the clan
 * requesters. The signal is raised only at the end of this chain.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Popup.MailBox;
using Minonix.Client.Network;
using Minonix.Client.Scene;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.SocialNetwork.Interfaces;
using Minonix.Client.Statistics.Signals;
using Motor.Protocol.Messages;
using Motor.Protocol.Statistics;
using Motor.Shared;
using strange.extensions.command.impl;

namespace Minonix.Client.Common.Controllers
{
    public class GetMailBoxCommand : Command
    {
        [Inject]
        public IMailBoxService MailBoxService { get; set; }

        [Inject]
        public IFriendManager FriendManager { get; set; }

        [Inject]
        public ISocialNetworkService SocialNetworkService { get; set; }

        [Inject]
        public IServerStatistics ServerStatistics { get; set; }

        [Inject]
        public IMailBoxModel MailBoxModel { get; set; }

        [Inject]
        public ISocialNetworkModel SocialNetworkModel { get; set; }

        [Inject]
        public OnGetMailBoxSignal OnGetMailBoxSignal { get; set; }

        [Inject]
        public IApp App { get; set; }

        public override void Execute()
        {
            MailBoxService.GetMailBox(OnGetMailBox);
        }

        private void OnGetMailBox(GetInboxSuccess responce)
        {
            // The model then holds only this response's entries. New rows are collected locally
            // and added together at the AddValue call.
            MailBoxModel.MailBoxValues.Clear();

            var models = new List<MailBoxVo>();
            if (responce.EnergyRequesters != null)
            {
                foreach (var request in responce.EnergyRequesters)
                {
                    models.Add(new MailBoxVo { Id = request.Id, CharacterId = request.CharacterId, Type = MailBoxType.EnergyRequest });
                }
            }

            if (responce.EnergyResponders != null)
            {
                foreach (var request in responce.EnergyResponders)
                {
                    models.Add(new MailBoxVo { Id = request.Id, CharacterId = request.CharacterId, Type = MailBoxType.EnergyResponce });
                }
            }

            if (responce.ReceivedGifts != null)
            {
                foreach (var request in responce.ReceivedGifts)
                {
                    models.Add(new MailBoxVo { Id = request.Id, CharacterId = request.SenderId, Type = MailBoxType.GiftRequest });
                }
            }

            if (responce.ClanRequests != null)
            {
                foreach (var request in responce.ClanRequests)
                {
                    models.Add(new MailBoxVo { Id = request.Id, CharacterId = request.CharacterId, Type = MailBoxType.ClanRequest });
                }
            }

            if (responce.Rewards != null)
            {
                foreach (var request in responce.Rewards)
                {
                    // A world-boss reward replaces the stored one, while clan-boss rewards
                    // accumulate in a list. Neither becomes a mail box row.
                    if (request is WorldBossRewardInfo)
                    {
                        App.UserInfo.WorldBossReward = (WorldBossRewardInfo) request;
                        continue;
                    }

                    if (request is ClanBossRewardInfo)
                    {
                        App.UserInfo.ClanBossRewardInfo.Add((ClanBossRewardInfo) request);
                        continue;
                    }

                    // Each item of a generic reward becomes its own row, and all of them share the
                    // RewardId. SelectRequestType picks each row's type from the item's class.
                    foreach (var item in request.Items)
                    {
                        models.Add(new MailBoxVo
                        {
                            Id = request.RewardId,
                            GameItem = item,
                            Type = SelectRequestType(item)
                        });
                    }
                }
            }

            if (responce.Messages != null)
            {
                foreach (var response in responce.Messages)
                {
                    // Only ClanPromoteMessageInfo messages produce rows; all other message types
                    // are skipped.
                    if (response is ClanPromoteMessageInfo)
                    {
                        models.Add(new MailBoxVo
                        {
                            Id = response.MessageId,
                            Type = MailBoxType.NewClanLeader,
                            ClanRights = ((ClanPromoteMessageInfo) response).Rights
                        });
                    }
                }
            }

            MailBoxModel.AddValue(models);

            // The stored gift recipients are kept unchanged when the response has no list.
            if (responce.TodaysGiftRecipients != null)
            {
                SocialNetworkService.GiftRecipients = responce.TodaysGiftRecipients;
            }

            CheckSocialData();
        }

        private void CheckSocialData()
        {
            // Known social users are applied first. The ids the model still lists are requested
            // with the "ch" lookup. The callback ignores its fbUsers argument and runs
            // AddSocialData again, which reads SocialNetworkModel.SocialUsers.
            AddSocialData();
            var friendsForRequest = MailBoxModel.CharacterIdsWithoutSocialId;

            if (friendsForRequest.Count != 0)
            {
                SocialNetworkService.GetFacebookUsers(friendsForRequest, "ch",
                    (fbUsers =>
                    {
                        AddSocialData();
                        CheckClanRequestData();
                    }));
            }
            else
            {
                CheckClanRequestData();
            }
        }

        private void CheckClanRequestData()
        {
            // Cached character infos are applied first. Then info is requested for every clan
            // requester id, and AddClanRequestData runs again once all replies have arrived.
            AddClanRequestData();

            var clanRequestCharacterIds = MailBoxModel.ClanRequestsCharacterIds;
            var totalCount = clanRequestCharacterIds.Count;

            if (totalCount == 0)
            {
                OnGetMailBoxSignal.Dispatch();
                return;
            }

            // All callbacks share this counter, so the signal is raised on the last reply,
            // whatever order the replies come in. Example: with 3 ids, the signal is raised on the
            // third callback. If a request never invokes this callback, the signal is not raised.
            var currentCount = 0;

            for (int i = 0; i < clanRequestCharacterIds.Count; i++)
            {
                // Copying the id into a local gives each lambda its own value. The lambdas run
                // later, after i has changed.
                ObjectId id = clanRequestCharacterIds[i];
                ServerStatistics.GetCharacterInfo(clanRequestCharacterIds[i],
                    info =>
                    {
                        SocialNetworkModel.AddCharacterInfo(id, info);
                        currentCount++;

                        if (currentCount >= totalCount)
                        {
                            AddClanRequestData();
                            OnGetMailBoxSignal.Dispatch();
                        }
                    }, null);
            }
        }

        /// <summary>
        /// For each row whose CharacterId is in SocialUsers, sets the Facebook id and takes the
        /// name from FriendManager by that Facebook id. Other rows are left unchanged.
        /// </summary>
        private void AddSocialData()
        {
            for (int i = 0; i < MailBoxModel.MailBoxValues.Count; i++)
            {
                if (SocialNetworkModel.SocialUsers.ContainsKey(MailBoxModel.MailBoxValues[i].CharacterId))
                {
                    FacebookUser item = SocialNetworkModel.SocialUsers[MailBoxModel.MailBoxValues[i].CharacterId];
                    MailBoxModel.MailBoxValues[i].FbId = item.FacebookUserId;
                    MailBoxModel.MailBoxValues[i].Name = FriendManager.GetFriendNameById(item.FacebookUserId);
                }
            }
        }

        /// <summary>
        /// Copies name, level and PvP score into each clan request row whose character info has
        /// already been loaded.
        /// </summary>
        private void AddClanRequestData()
        {
            var requests = MailBoxModel.ClanRequests;

            for (int i = 0; i < requests.Count; i++)
            {
                if (SocialNetworkModel.CharacterInfos.ContainsKey(requests[i].CharacterId))
                {
                    var item = SocialNetworkModel.CharacterInfos[requests[i].CharacterId];
                    requests[i].Name = item.Name;
                    requests[i].Level = item.Level;
                    requests[i].PvpScore = item.Score;
                }
            }
        }

        /// <summary>
        /// Checks the item classes in this order. Anything that is not energy, gems or an artifact
        /// becomes PromoGiftBag.
        /// </summary>
        private MailBoxType SelectRequestType(GameItem reward)
        {
            if (reward is EnergyGameItem)
            {
                return MailBoxType.PromoGiftEnergy;
            }

            if (reward is GemsGameItem)
            {
                return MailBoxType.PromoGiftGems;
            }

            if (reward is ArtifactGameItem)
            {
                return MailBoxType.ArtifactResponce;
            }

            return MailBoxType.PromoGiftBag;
        }
    }
}
