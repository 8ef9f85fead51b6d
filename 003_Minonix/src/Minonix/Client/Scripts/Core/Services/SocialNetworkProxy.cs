/*
 * Wraps the network manager's social calls for friend rewards, invites, energy requests, connect
 * rewards and invite lists. Each method turns the server response into updates on the injected
 * SocialNetworkModel, then reports to the caller through onComplete. Every shown success and
 * failure branch ends in a single onComplete call; failures are logged and reported as false, or
 * as null for the reward. Model updates happen before the callback runs, so callers see the new
 * state inside it.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Tutorials;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Core.Services;
using Minonix.Client.Network;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Minonix.Core.Logger;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Motor.Protocol.Statistics;
using Motor.Shared;
using Motor.Shared.Enums;
using Singleton = Minonix.Client.Core.Singleton;
using Logger = Minonix.Utils.Logger.LogService;

namespace Minonix.Client.Scripts.Core.Services {
    public class SocialNetworkProxy : ISocialNetworkProxy {
        #region Injections

        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }

        [UsedImplicitly]
        [Inject]
        public ISocialNetworkModel SocialNetworkModel { get; set; }

        [UsedImplicitly]
        [Inject]
        public ISocialNetworkService SocialNetworkService { get; set; }

        #endregion

        /// <summary>
        /// Converts the response into a UserReward for the caller. On failure the callback receives
        /// null rather than a reward.
        /// </summary>
        public void CollectFriendsReward(Action<UserReward> onComplete) {
            Singleton.MonoSingleton<NetworkManager>.Instance.CollectFriendsReward(
                (response) => {
                    var artifacts = new List<ArtifactAddedResult>();
                    // Artifacts arrive as key/value pairs, with the key used as the artifact id
                    // and the value as the amount.
                    foreach (var artifact in response.Artifacts) {
                        artifacts.Add(new ArtifactAddedResult {
                            Amount = artifact.Value,
                            Id = artifact.Key
                        });
                    }

                    var reward = new UserReward {
                        Artifacts = artifacts,
                        Coins = response.Coins,
                        Dust = response.Dust,
                        Gems = response.Gems,
                        Spells = response.Spells,
                        Units = response.Units
                    };

                    // The collected flag is set before onComplete so the callback sees the model
                    // already updated.
                    SocialNetworkModel.RewardForInviteFriendsCollected = true;
                    onComplete(reward);
                },
                (failed) => {
                    Logger.Error(this, LogType.Network, "collect fb friends chest failed: {0}", failed.Reason);
                    onComplete(null);
                });
        }

        /// <summary>
        /// Friend ids are added to the model's invite list only after the server reports success.
        /// Either way, the callback receives the server's result.
        /// </summary>
        public void InviteFriends(List<string> friendIds, Action<bool> onComplete) {
            Singleton.MonoSingleton<NetworkManager>.Instance.InviteFriends(friendIds,
                (success) => {
                    if (success) {
                        SocialNetworkModel.AddToInviteList(friendIds);
                    }
                    else {
                        Logger.Error(this, LogType.Network, "Set fb invites failed");
                    }

                    onComplete(success);
                });
        }

        /// <summary>
        /// Resolves social friend ids to game character ids first, then asks the server for energy
        /// on behalf of those characters.
        /// </summary>
        public void AskEnergyFromFriends(List<string> friendIds, Action<bool> onComplete) {
            SocialNetworkService.GetFacebookUsers(friendIds, "fb", (responce) => {
                if (responce.Count > 0) {
                    var playerIds = new List<ObjectId>();
                    for (int i = 0; i < responce.Count; i++) {
                        playerIds.Add(responce[i].CharacterId);
                    }

                    Singleton.MonoSingleton<NetworkManager>.Instance.AskEnergyFromFriends(playerIds, (response) => {
                        if (!response) {
                            Logger.Error(this, LogType.Network, "Ask energy failed");
                        }

                        onComplete(response);
                    });
                }
                else {
                    // When none of the friends resolve to a player, no energy request is sent and
                    // the call still counts as a success.
                    onComplete(true);
                }
            });
        }

        /// <summary>
        /// On success the model's ConnectReward is replaced with the dust, gems and unit from the
        /// response, then true is reported.
        /// </summary>
        public void GetRewardForConnect(Action<bool> onComplete) {
            Singleton.MonoSingleton<NetworkManager>.Instance.GetRewardForConnect((responce) => {
                SocialNetworkModel.ConnectReward = new ConnectReward {
                    ConnectRewardDust = responce.Dust,
                    ConnectRewardGems = responce.Gems,
                    ConnectRewardUnit = responce.Unit
                };

                onComplete(true);
            },
            (failed) => {
                Logger.Error(this, LogType.Network, "GetRewardForConnect failed: {0}", failed.Reason);
                onComplete(false);
            });
        }

        /// <summary>
        /// Each invite list in the model is replaced only when the response carries it, so a null
        /// list leaves the stored value unchanged.
        /// </summary>
        public void GetSocialInvites(Action<bool> onComplete) {
            Singleton.MonoSingleton<NetworkManager>.Instance.GetFacebookInvites((responce) => {
                if (responce.FbInvites != null) {
                    SocialNetworkModel.Invites = responce.FbInvites;
                }

                if (responce.FbInvitesAccepted != null) {
                    SocialNetworkModel.InvitesAccepted = responce.FbInvitesAccepted;
                }

                onComplete(true);
            },
            (failed) => {
                Logger.Error(this, LogType.Network, "GetSocialInvites failed: {0}", failed.Reason);
                onComplete(false);
            });
        }
    }
}
