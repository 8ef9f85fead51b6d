/*
 * Wraps the mailbox server calls made through NetworkManager.Instance and keeps local client state
 * in step with each reply. On success a handler removes the handled entries from the injected
 * mailbox model, credits units or currency on the user info, or updates the social or clan model,
 * and then passes the result to the caller's callback. Every failure path writes a log entry; most
 * also report back through a callback, but GiveEnergy, ConsumeEnergy, AcceptGift, GetMailBox and
 * ReadMessage only log. GetMailBoxCount differs from the rest: it recomputes a total count and
 * notifies mailbox subscribers instead of removing entries.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network;
using Minonix.Client.Notifications.NewsNotification;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Motor.Shared;
using Minonix.Utils.Logger;
using Minonix.Core.Logger;

namespace Minonix.Client.Scripts.Core.Services
{
    /// <summary>
    /// Local removals happen only inside success handlers. After a failed call the entry therefore
    /// stays in the mailbox model and can be acted on again. The injected properties must be set
    /// before any method runs, because most reply handlers read them.
    /// </summary>
    public class MailBoxService : IMailBoxService
    {
        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }

        [UsedImplicitly]
        [Inject]
        public ISocialNetworkModel SocialNetworkModel { get; set; }

        [UsedImplicitly]
        [Inject]
        public IMailBoxModel MailBoxModel { get; set; }

        [Inject]
        [UsedImplicitly]
        public IClanModel ClanModel { get; private set; }

        /// <summary>
        /// Credits the connect reward. On success the returned unit goes to UpdateUnits, then the
        /// gems and dust in the response are added to the wallet, and only after that is
        /// onComplete(true) called. onComplete may be null.
        /// </summary>
        public void CollectConnectReward(Action<bool> onComplete)
        {
            NetworkManager.Instance.CollectConnectReward(response =>
                                                         {
                                                             // UpdateUnits takes a list, so the single unit from
                                                             // the reply is wrapped in a one-element list.
                                                             List<UnitAddedResult> list = new List<UnitAddedResult>
                                                                                          {
                                                                                              response.Unit
                                                                                          };
                                                             App.UserInfo.UpdateUnits(list);
                                                             App.UserInfo.Wallet.AddCurrency(CurrencyType.Gems, response.Gems);
                                                             App.UserInfo.Wallet.AddCurrency(CurrencyType.Dust, response.Dust);

                                                             // The callback is optional, so every invocation is
                                                             // guarded.
                                                             if (onComplete != null)
                                                             {
                                                                 onComplete(true);
                                                             }
                                                         }, failed =>
                                                                {
                                                                    LogService.Error(this, LogType.Network, "Collect reward for connect to fb failed: {0}", failed.Reason);
                                                                    if (onComplete != null)
                                                                    {
                                                                        // The failure path reports false, so callers
                                                                        // can tell a failed collect from a successful one.
                                                                        onComplete(false);
                                                                    }
                                                                });
        }

        /// <summary>
        /// The server reply is a single bool with no separate failure handler. Only a true reply
        /// removes the request from the mailbox. A false reply is just logged and the entry stays.
        /// The caller gets no completion signal either way.
        /// </summary>
        public void GiveEnergy(ObjectId requestId)
        {
            NetworkManager.Instance.GiveEnergy(requestId, response =>
                                                          {
                                                              if (!response)
                                                              {
                                                                  LogService.Error(this, LogType.Network, "Give Energy failed");
                                                                  return;
                                                              }
                                                              MailBoxModel.RemoveFromMailBox(requestId);
                                                          });
        }

        /// <summary>
        /// Unlike GiveEnergy, success and failure arrive through two separate callbacks. The
        /// request is removed only on the success path, and nothing is reported back to the caller.
        /// </summary>
        public void ConsumeEnergy(ObjectId requestId)
        {
            NetworkManager.Instance.ConsumeEnergy(requestId, response =>
                                                             {
                                                                 MailBoxModel.RemoveFromMailBox(requestId);
                                                             },
                                                             failed => LogService.Error(this, LogType.Network, "Consume Energy failed: {0}", failed.Reason));
        }

        /// <summary>
        /// The list must be non-null because Count is read first. An empty list fails immediately
        /// with succeed(false) and makes no network call. succeed is invoked on every path without
        /// a null check, so it must be supplied.
        /// </summary>
        public void SendGift(List<ObjectId> recipientsIds, Action<bool> succeed)
        {
            if (recipientsIds.Count == 0)
            {
                LogService.Error(this, LogType.Network, "SendGift failed recipientsIds.Count == 0");
                succeed(false);
                return;
            }

            NetworkManager.Instance.SendGift(recipientsIds, response =>
                                                            {
                                                                if (!response)
                                                                {
                                                                    LogService.Error(this, LogType.Network, "SendGift failed");
                                                                    succeed(response);
                                                                    return;
                                                                }
                                                                
                                                                // This runs only after a true reply, so the
                                                                // giftable-friends state changes only for gifts the
                                                                // server accepted. A false reply returns above and
                                                                // leaves the model untouched.
                                                                SocialNetworkModel.SetGiftableFriends(recipientsIds);

                                                                succeed(response);
                                                            });
        }

        /// <summary>
        /// On success every id in giftIds is removed from the mailbox before the server's rewards
        /// are handed to succeed. On failure the reason is logged and succeed is not called.
        /// </summary>
        public void AcceptGift(List<ObjectId> giftIds, Action<List<GiftReward>> succeed)
        {
            NetworkManager.Instance.AcceptGift(giftIds, responce =>
                                                        {
                                                            foreach (ObjectId item in giftIds)
                                                            {
                                                                MailBoxModel.RemoveFromMailBox(item);
                                                            }
                                                            succeed(responce.Rewards);
                                                        }, failed => LogService.Error(this, LogType.Network, "AcceptGift failed: {0}", failed.Reason));
        }

        /// <summary>
        /// The caller's callback is passed straight through. The raw inbox reply therefore reaches
        /// the caller with no model updates, and failures are only logged.
        /// </summary>
        public void GetMailBox(Action<GetInboxSuccess> succeed)
        {
            NetworkManager.Instance.GetInbox(succeed, (failed) => LogService.Error(this, LogType.Network, "GetMailBox failed"));
        }

        /// <summary>
        /// Fetches the inbox and rebuilds MailBoxModel.MailBoxValuesCount from scratch. It then
        /// notifies subscribers through MailBoxMessagesPublisher and finally calls
        /// onComplete(true). On failure it reports false and leaves the count unchanged.
        /// </summary>
        public void GetMailBoxCount(Action<bool> onComplete)
        {
            NetworkManager.Instance.GetInbox(responce =>
                                             {
                                                 // Each of the five collections adds its size, and a
                                                 // null collection counts as zero. Example: 2 energy
                                                 // requesters, a null responders list, 1 clan
                                                 // request, 3 gifts and 0 messages give a count of 6.
                                                 MailBoxModel.MailBoxValuesCount = ((responce.EnergyRequesters == null) ? 0 : responce.EnergyRequesters.Count)
                                                                                   + ((responce.EnergyResponders == null) ? 0 : responce.EnergyResponders.Count)
                                                                                   + ((responce.ClanRequests == null) ? 0 : responce.ClanRequests.Count)
                                                                                   + ((responce.ReceivedGifts == null) ? 0 : responce.ReceivedGifts.Count)
                                                                                   + ((responce.Messages == null) ? 0 : responce.Messages.Count);

                                                 // Rewards are sorted by runtime type. A world-boss
                                                 // reward replaces the stored one, and a clan-boss
                                                 // reward is appended to the user's list; neither
                                                 // adds to the count. Any other reward adds the
                                                 // number of its items, so a plain reward with 4
                                                 // items raises the example count from 6 to 10.
                                                 if (responce.Rewards != null)
                                                 {
                                                     foreach (RewardInfo item in responce.Rewards)
                                                     {
                                                         if (item is WorldBossRewardInfo)
                                                         {
                                                             App.UserInfo.WorldBossReward = (WorldBossRewardInfo) item;
                                                         }
                                                         else if (item is ClanBossRewardInfo)
                                                         {
                                                             App.UserInfo.ClanBossRewardInfo.Add((ClanBossRewardInfo) item);
                                                         }
                                                         else
                                                         {                                                         
                                                             // The Items of a plain reward must be non-null,
                                                             // because its Count is read without a check.
                                                             MailBoxModel.MailBoxValuesCount += item.Items.Count;
                                                         }
                                                     }
                                                 }
                                                 
                                                 // The notification is sent after the count and the
                                                 // boss rewards are stored, so subscribers see the
                                                 // updated values.
                                                 MailBoxMessagesPublisher.Instance.Notificate();
                                                 if (onComplete != null)
                                                 {
                                                     onComplete(true);
                                                 }
                                             },
                                             failed =>
                                             {
                                                 LogService.Error(this, LogType.Network, "GetMailBox failed");
                                                 if (onComplete != null)
                                                 {
                                                     onComplete(false);
                                                 }
                                             });
        }

        /// <summary>
        /// Removes each taken reward id from the mailbox and then hands the server's UserReward to
        /// onSuccess. Both callbacks are optional. The failure reason is only logged; onFail
        /// receives no arguments.
        /// </summary>
        public void TakeReward(List<ObjectId> rewardIds, Action<UserReward> onSuccess, Action onFail = null)
        {
            NetworkManager.Instance.TakeReward(rewardIds, (responce) =>
                                                     {
                                                         foreach (ObjectId item in rewardIds)
                                                         {
                                                             MailBoxModel.RemoveFromMailBox(item);
                                                         }
                                                         if (onSuccess != null)
                                                         {
                                                             onSuccess(responce);
                                                         }
                                                     }, (reason) =>
                                                        {
                                                            LogService.Error(this, LogType.Network, "TakeReward failed: {0}", reason);
                                                            if (onFail != null)
                                                            {
                                                                onFail();
                                                            }
                                                        });
        }

        /// <summary>
        /// On success the local clan's member count is raised by one to match the accepted
        /// applicant, the request is removed, and then onSucceed runs. Both callbacks are called
        /// without null checks, so both must be supplied. The failure reason enum is passed
        /// unchanged to onFail.
        /// </summary>
        public void AcceptJoinClan(ObjectId requestId, Action onSucceed, Action<AcceptJoinClanFail.FailedReason> onFail)
        {
            NetworkManager.Instance.AcceptJoinClan(requestId, () =>
                                                        {
                                                            // ClanModel.MyClanInfo must be set when a join
                                                            // request is accepted, because it is dereferenced
                                                            // directly.
                                                            ClanModel.MyClanInfo.MembersCount++;
                                                            MailBoxModel.RemoveFromMailBox(requestId);
                                                            onSucceed();
                                                        }, (reason) =>
                                                           {
                                                               LogService.Error(this, LogType.Clans, "AcceptJoinClan failed: {0}", reason);
                                                               onFail(reason);
                                                           });
        }

        /// <summary>
        /// Follows the same flow as AcceptJoinClan, except the member count is not changed. Both
        /// callbacks are again required.
        /// </summary>
        public void RejectJoinClan(ObjectId requestId, Action onSucceed, Action<RejectJoinClanFail.FailedReason> onFail)
        {
            NetworkManager.Instance.RejectJoinClan(requestId, () =>
                                                        {
                                                            MailBoxModel.RemoveFromMailBox(requestId);
                                                            onSucceed();
                                                        }, (reason) =>
                                                               {
                                                                   LogService.Error(this, LogType.Clans, "RejectJoinClan failed: {0}", reason);
                                                                   onFail(reason);
                                                               });
        }

        /// <summary>
        /// Every id is removed from the mailbox model, but only after the server confirms the read.
        /// The caller gets no completion signal, and failures are only logged.
        /// </summary>
        public void ReadMessage(List<ObjectId> messageIds)
        {
            NetworkManager.Instance.ReadMessage(messageIds, () =>
                                                {
                                                    foreach (ObjectId item in messageIds)
                                                    {
                                                        MailBoxModel.RemoveFromMailBox(item);
                                                    }
                                                }, (reason) => LogService.Error(this, LogType.Network, "ReadMessage failed: {0}", reason));
        }

    }
}
