/*
 * Runs the mailbox popup. It loads mail entries into the list, handles a click on one entry, and
 * runs Claim All over every entry not yet handled. Outside debug mode, each entry type leads to a
 * mail-box service call. Friend gifts, promo bag or gem gifts and artifact responses build a
 * reward in _giftReward; the BagGift view shows that reward, and its claim button passes it to the
 * user info. Claim All queues gift ids in _giftsIds and sends them in at most two chained calls,
 * friend gifts first. _mailBoxItem keeps the clicked entry so asynchronous callbacks can animate
 * it or report back to it, and the Claim All button follows the list's HasActiveItems after each
 * change.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Core.tk2d;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.InviteFriends;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Widgets;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.SmartLocalizationHelpers;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;
using SmartLocalization;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.MailBox
{
    public class MailBoxMediator : EventMediator
    {
        /// <summary>
        /// Maps ids of gifts queued by Claim All to whether each is a promo gift (true) or a friend
        /// gift (false). It is cleared once AcceptGifts has sent its ids.
        /// </summary>
        private Dictionary<ObjectId, bool> _giftsIds = new Dictionary<ObjectId, bool>();
        /// <summary>
        /// Reward being built by the accept callbacks and shown in BagGift. ClaimGiftReward applies
        /// it to the user info and then sets it back to null.
        /// </summary>
        private BattleReward _giftReward;
        /// <summary>
        /// Entry from the last click, read later by the clan and reward callbacks. ClaimGiftReward
        /// sets it back to null.
        /// </summary>
        private BaseMailBoxItem _mailBoxItem;

        [Inject] public MailBoxPopup View { get; set; }
        [Inject] public IViewManager ViewManager { get; set; }
        [Inject] public IMailBoxService MailBoxService { get; set; }
        [Inject] public IApp App { get; set; }
        [Inject] public ISettings Settings { get; set; }
        [Inject] public IMailBoxModel MailBoxModel { get; set; }
        [Inject] public IClanModel ClanModel { get; set; }
        [Inject] public SendStatisticEventSignal SendStatisticEventSignal { get; set; }
        [Inject] public GetMailBoxSignal GetMailBoxSignal { get; set; }
        [Inject] public OnGetMailBoxSignal OnGetMailBoxSignal { get; set; }

        /// <summary>
        /// Each subscription made here is undone in OnRemove. List clicks arrive as indexes into
        /// View.MailBoxList.Items.
        /// </summary>
        public override void OnRegister()
        {
            View.OnInit.AddListener(OnViewInit);
            View.ClaimAllBtn.UiItem.OnClick += ClaimAllClick;
            View.InviteClickSignal.AddListener(OnClickInvite);
            View.SendGiftSignal.AddListener(OnClickSendGift);
            View.MailBoxList.OnItemClickSignal.AddListener(OnMailBoxItemClick);
            OnGetMailBoxSignal.AddListener(OnGetMailBoxListener);
            EventController.OnAndroidBackClick += EventControllerOnAndroidBackClick;
        }

        public override void OnRemove()
        {
            View.OnInit.RemoveListener(OnViewInit);
            View.InviteClickSignal.RemoveListener(OnClickInvite);
            View.SendGiftSignal.RemoveListener(OnClickSendGift);
            View.ClaimAllBtn.UiItem.OnClick -= ClaimAllClick;
            View.MailBoxList.OnItemClickSignal.RemoveListener(OnMailBoxItemClick);
            OnGetMailBoxSignal.RemoveListener(OnGetMailBoxListener);
            EventController.OnAndroidBackClick -= EventControllerOnAndroidBackClick;
        }

        /// <summary>
        /// The flag is not used. The back button hides only the reward bag view, not the mailbox.
        /// </summary>
        private void EventControllerOnAndroidBackClick(bool flag)
        {
            View.BagGift.Hide();
        }

        /// <summary>
        /// Walks the list in order and claims each entry not yet handled. It stops at the first
        /// energy entry that would push energy past the maximum, and entries after that one are
        /// left for a later press.
        /// </summary>
        private void ClaimAllClick()
        {
            SendStatisticEventSignal.Dispatch(StatisticsEventType.SocialMailboxPressClaimAll);
            
            // The running total starts from the user's current energy. It is a local estimate only
            // and updates nothing until the service replies.
            var newEnergyAmount = App.UserInfo.Energy.Value;
            var energyPerRequest = Settings.GameSettings.EnergyAmountForFriendRequest;
            var maxEnergy = App.UserInfo.MaxEnergy.Value;
            for (int i = 0; i < View.MailBoxList.Items.Length; i++)
            {
                // Entries already handled, including those claimed by an earlier Claim All, are
                // skipped.
                if (!View.MailBoxList.Items[i].IsSended)
                {
                    if (View.MailBoxList.Items[i].MailBoxVo.Type == MailBoxType.EnergyResponce
                        || View.MailBoxList.Items[i].MailBoxVo.Type == MailBoxType.PromoGiftEnergy)
                    {
                        // Both energy types add the same EnergyAmountForFriendRequest, whatever
                        // amount the entry itself carries.
                        newEnergyAmount += energyPerRequest;

                        // Example: energy 95, 5 per request, max 100. The first energy entry makes
                        // 100, which is not above 100, so it is claimed. The second makes 105, so
                        // the limit popup opens and the loop ends.
                        if (newEnergyAmount > maxEnergy)
                        {
                            ViewManager.AddViewToCurrent("InfoPopup", new InfoVO
                            {
                                Type = InfoPopupStatics.CustomText,
                                Title = LanguageManager.Instance.GetTextValue(LocalizedTextKey.EnergyLimitTitle.ToString()),
                                Description = LanguageManager.Instance.GetTextValue(LocalizedTextKey.EnergyLimitDesc.ToString()),
                            });

                            // Gift ids queued earlier in this pass are still accepted, because
                            // those items are already marked IsSended.
                            AcceptGifts();
                            CheckClaimAll();
                            return;
                        }
                    }

                    // The entry is marked before the claim so a second Claim All skips it. The
                    // entry that crossed the limit returns earlier and stays unmarked.
                    View.MailBoxList.Items[i].IsSended = true;
                    ClaimItem(View.MailBoxList.Items[i].MailBoxVo.Type, View.MailBoxList.Items[i].MailBoxVo.Id);
                }
            }

            // If no gift was queued, no reward view will open, so the button is disabled here.
            // Otherwise AcceptGifts sends the queued ids and the reward view follows.
            if (_giftsIds.Count == 0)
            {
                View.ClaimAllBtn.SetEnabled(false);
            }
            else
            {
                AcceptGifts();
            }
        }

        /// <summary>
        /// itemId is a list index, not a mail id. The entry is kept in _mailBoxItem because the
        /// reward and clan callbacks read it after the service replies.
        /// </summary>
        private void OnMailBoxItemClick(int itemId)
        {
            _mailBoxItem = View.MailBoxList.Items[itemId];
            var type = _mailBoxItem.MailBoxVo.Type;
            var id = _mailBoxItem.MailBoxVo.Id;

            switch (type)
            {
                case MailBoxType.EnergyRequest:
                    // In debug mode the energy types make no call at all.
                    if (!View.Data.IsDebug)
                    {
                        SendStatisticEventSignal.Dispatch(StatisticsEventType.SocialMailboxPressTake);
                        MailBoxService.GiveEnergy(id);
                    }
                    break;

                case MailBoxType.EnergyResponce:
                    if (!View.Data.IsDebug)
                    {
                        MailBoxService.ConsumeEnergy(id);
                    }
                    break;

                case MailBoxType.GiftRequest:
                    SendStatisticEventSignal.Dispatch(StatisticsEventType.SocialMailboxPressTake);
                    // In debug mode no request is sent. A fixed reward of 10 coins, 10 dust and 10
                    // energy is shown instead.
                    if (View.Data.IsDebug)
                    {
                        _giftReward = new BattleReward{Coins = 10, Dust = 10, Energy = 10};
                        OnAcceptCompleteHandler();
                    }
                    else
                    {
                        AcceptGift(new List<ObjectId>{id}, OnAcceptCompleteHandler);
                    }
                    break;

                case MailBoxType.PromoGiftEnergy:
                    if (!View.Data.IsDebug)
                    {
                        // Promo energy goes straight into the user info, and no reward view opens.
                        MailBoxService.TakeReward(new List<ObjectId> { id }, 
                            userReward =>
                            {
                                App.UserInfo.UpdateReward(userReward);
                            });
                    }
                    break;
                case MailBoxType.PromoGiftBag:
                case MailBoxType.PromoGiftGems:
                    // Bag and gem promos use the same debug reward as friend gifts. Outside debug,
                    // the promo reward starts the reward view.
                    if (View.Data.IsDebug)
                    {
                        _giftReward = new BattleReward{Coins = 10, Dust = 10, Energy = 10};
                        OnAcceptCompleteHandler();
                    }
                    else
                    {
                        AcceptPromoGift(new List<ObjectId>{id}, OnAcceptCompleteHandler);
                    }
                    break;

                case MailBoxType.ClanRequest:
                    // The entry itself decides whether this is an accept or a reject.
                    AcceptClanRequest();
                    break;

                case MailBoxType.ArtifactResponce:
                    // This case has no debug check, so it calls the service in debug mode too.
                    AcceptClanArtifact(_mailBoxItem.MailBoxVo, OnAcceptCompleteHandler);
                    break;

                case MailBoxType.NewClanLeader:
                    MailBoxService.ReadMessage(new List<ObjectId> {id});
                    break;
            }

            CheckClaimAll();
        }

        /// <summary>
        /// Claim All version of the click switch. It sends no statistics and has no debug checks,
        /// and it queues friend gifts and bag or gem promos in _giftsIds for AcceptGifts to send in
        /// batches. Types not listed here, such as clan requests, artifact responses and leader
        /// notices, get no call. Dictionary.Add throws if the same id is queued twice before the
        /// map is cleared.
        /// </summary>
        private void ClaimItem(MailBoxType type, ObjectId id)
        {
            switch (type)
            {
                case MailBoxType.EnergyRequest:
                    MailBoxService.GiveEnergy(id);
                    break;

                case MailBoxType.EnergyResponce:
                    MailBoxService.ConsumeEnergy(id);
                    break;

                case MailBoxType.GiftRequest:
                    _giftsIds.Add(id, false);
                    break;

                case MailBoxType.PromoGiftEnergy:
                    MailBoxService.TakeReward(new List<ObjectId> { id }, userReward =>
                    {
                        App.UserInfo.UpdateReward(userReward);
                    });
                    break;
                
                case MailBoxType.PromoGiftBag:
                case MailBoxType.PromoGiftGems:
                    _giftsIds.Add(id, true);
                    break;
            }
            
            CheckClaimAll();
        }

        /// <summary>
        /// Splits the queued ids by the promo flag and sends each non-empty group. When both groups
        /// exist they are chained, and with neither nothing is sent.
        /// </summary>
        private void AcceptGifts()
        {
            var giftsIds = new List<ObjectId>();
            var promoIds = new List<ObjectId>();

            foreach (var key in _giftsIds)
            {
                if (key.Value)
                {
                    promoIds.Add(key.Key);
                }
                else
                {
                    giftsIds.Add(key.Key);
                }
            }
            // The map is cleared before the asynchronous calls, so a later Claim All starts empty
            // while these lists keep the ids.
            _giftsIds.Clear();

            if (giftsIds.Count != 0)
            {
                if (promoIds.Count != 0)
                {
                    // The promo call is made once the gift response has filled _giftReward, so
                    // the promo callback adds to it.
                    AcceptGift(giftsIds, () => AcceptPromoGift(promoIds, OnAcceptCompleteHandler));
                }
                else
                {
                    AcceptGift(giftsIds, OnAcceptCompleteHandler);
                }
            }
            else if (promoIds.Count != 0)
            {
                AcceptPromoGift(promoIds, OnAcceptCompleteHandler);
            }
        }

        /// <summary>
        /// Expects _mailBoxItem to be a MailBoxClanRequest set by OnMailBoxItemClick.
        /// </summary>
        private void AcceptClanRequest()
        {
            var mailBoxClanRequest = _mailBoxItem as MailBoxClanRequest;
            var requestId = _mailBoxItem.MailBoxVo.Id;
            if (mailBoxClanRequest.IsAccept)
            {
                // A full clan is caught here before any request is sent. The entry is told the
                // action failed.
                if (ClanModel.MyClanInfo.MembersCount >= Settings.ClanSettings.MaxMembersNumber)
                {
                    ViewManager.AddViewToCurrent("ClanRequestInfoPopup", null);
                    mailBoxClanRequest.OnActionComplete(false);
                    return;
                }
                // The callbacks restore _mailBoxItem from the captured entry, because another
                // click may replace the field before the server answers, and the handlers they
                // call read the field.
                MailBoxService.AcceptJoinClan(requestId,
                    () => { _mailBoxItem = mailBoxClanRequest; OnAcceptClanRequest(); },
                    reason => { _mailBoxItem = mailBoxClanRequest; OnAcceptFail(reason); });
            }
            else
            {
                MailBoxService.RejectJoinClan(requestId,
                    () => { _mailBoxItem = mailBoxClanRequest; OnAcceptClanRequest(); },
                    reason => { _mailBoxItem = mailBoxClanRequest; OnRejectFail(reason); });
            }
        }

        private void OnAcceptFail(AcceptJoinClanFail.FailedReason reason)
        {
            // NoFreePlace shows the same popup as the local full-clan check. AlreadyJoined shows
            // localized texts.
            switch (reason)
            {
                case AcceptJoinClanFail.FailedReason.NoFreePlace:
                    ViewManager.AddViewToCurrent("ClanRequestInfoPopup", null);
                    break;

                case AcceptJoinClanFail.FailedReason.AlreadyJoined:
                    ViewManager.AddViewToCurrent("InfoPopup", new InfoVO
                    {
                        Type = InfoPopupStatics.CustomText,
                        Title = LanguageManagerExt.GetTextValueOrKeyname(LocalizedTextKey.ClanAlreadyJoinedTitle),
                        Description = LanguageManagerExt.GetTextValueOrKeyname(LocalizedTextKey.ClanAlreadyJoinedDesc),
                    });
                    break;

                default:
                    // Any other reason shows its enum name, in upper case as the title and
                    // unchanged as the description.
                    ViewManager.AddViewToCurrent("InfoPopup", new InfoVO
                    {
                        Type = InfoPopupStatics.CustomText,
                        Title = reason.ToString().ToUpper(),
                        Description = reason.ToString()
                    });
                    break;
            }
            
            (_mailBoxItem as MailBoxClanRequest).OnActionComplete(false);
        }

        /// <summary>
        /// Shows every reject failure by its enum name, then tells the entry the action failed.
        /// </summary>
        private void OnRejectFail(RejectJoinClanFail.FailedReason reason)
        {
            ViewManager.AddViewToCurrent("InfoPopup", new InfoVO
            {
                Type = InfoPopupStatics.CustomText,
                Title = reason.ToString().ToUpper(),
                Description = reason.ToString()
            });

            (_mailBoxItem as MailBoxClanRequest).OnActionComplete(false);
        }

        /// <summary>
        /// Runs after both a successful accept and a successful reject. The entry is removed from
        /// the model first, so the list rebuilt after the 0.5 s shrink tween no longer holds it.
        /// </summary>
        private void OnAcceptClanRequest()
        {
            MailBoxModel.MailBoxValues.Remove(_mailBoxItem.MailBoxVo);
            Go.to((_mailBoxItem as MailBoxClanRequest).Transform, 0.5f, new GoTweenConfig().scale(Vector3.zero).setEaseType(GoEaseType.BackIn).onComplete(tween =>
            {
                View.MailBoxList.Init(MailBoxModel.MailBoxValues);
            }));
        }

        /// <summary>
        /// The reward holds only the artifacts and replaces any earlier _giftReward.
        /// onCompleteAction is invoked without a null check, so it must be given.
        /// </summary>
        private void AcceptClanArtifact(MailBoxVo mailVo, Action onCompleteAction)
        {
            var list = new List<ObjectId> {mailVo.Id};
            MailBoxService.TakeReward(list, userReward =>
            {
                _giftReward = new BattleReward
                {
                    NewArtifactsAddedResult = userReward.Artifacts
                };
                onCompleteAction.Invoke();
            });
        }

        /// <summary>
        /// Sums coins, dust and energy over all gifts in the reply. For example, gifts of 5 and 3
        /// coins give Coins 8, and an empty reply gives all zeros. The new reward replaces any
        /// earlier _giftReward, and the callback is optional.
        /// </summary>
        private void AcceptGift(List<ObjectId> giftIds, Action onCompleteAction = null)
        {
            MailBoxService.AcceptGift(giftIds, responce =>
            {
                var coins = 0;
                var dust = 0;
                var energy = 0;

                for (int i = 0; i < responce.Count; i++)
                {
                    coins += responce[i].Coins;
                    dust += responce[i].Dust;
                    energy += responce[i].Energy;
                }
                _giftReward = new BattleReward
                {
                    Coins = coins,
                    Dust = dust,
                    Energy = energy
                };

                if (onCompleteAction != null)
                {
                    onCompleteAction.Invoke();
                }
            });
        }

        /// <summary>
        /// Missing promo counts are taken as 0. With no pending reward, a new one is built from the
        /// promo alone.
        /// </summary>
        private void AcceptPromoGift(List<ObjectId> promoIds, Action onCompleteAction = null)
        {
            MailBoxService.TakeReward(promoIds,
                giftReward =>
                {
                    // Merges into a pending friend gift reward, including the promo gems, units,
                    // spells and artifacts.
                    if (_giftReward != null)
                    {
                        // Counts are added: a pending 8 coins plus a promo with no coins stays 8.
                        _giftReward.Coins = _giftReward.Coins + (giftReward.Coins ?? 0);
                        _giftReward.Dust = _giftReward.Dust + (giftReward.Dust ?? 0);
                        _giftReward.Energy = _giftReward.Energy + (giftReward.Energy ?? 0);
                        _giftReward.Gems = _giftReward.Gems + (giftReward.Gems ?? 0);
                        // The spell, unit and artifact lists are assigned, not appended, so they
                        // take the place of whatever the pending reward held.
                        _giftReward.NewSpells = giftReward.Spells;
                        _giftReward.NewUnits = giftReward.Units;
                        _giftReward.NewArtifactsAddedResult = giftReward.Artifacts;
                    }
                    else
                    {
                        _giftReward = new BattleReward
                        {
                            Coins = giftReward.Coins ?? 0,
                            Dust = giftReward.Dust ?? 0,
                            Energy = giftReward.Energy ?? 0,
                            Gems = giftReward.Gems ?? 0,
                            NewSpells = giftReward.Spells,
                            NewUnits = giftReward.Units,
                            NewArtifactsAddedResult = giftReward.Artifacts
                        };
                    }
                    if (onCompleteAction != null)
                    {
                        onCompleteAction.Invoke();
                    }
                });
        }

        private void OnAcceptCompleteHandler()
        {
            // An entry of type MailBoxItem first flies its gift to the popup centre and then opens
            // the reward. With no clicked entry, as after Claim All, or with another entry type,
            // the reward opens at once.
            if (_mailBoxItem != null && _mailBoxItem is MailBoxItem)
            {
                ((MailBoxItem) _mailBoxItem).MoveGiftTo(View.CenterTransform.position, () =>
                {
                    View.BagGift.Show();
                    View.BagGift.ShowRewards(_giftReward);
                });
            }
            else
            {
                View.BagGift.Show();
                View.BagGift.ShowRewards(_giftReward);
            }
            // Removed before subscribing, so at most one subscription exists. It is also removed
            // in ClaimGiftReward.
            View.BagGift.OnClaimButtonClick -= ClaimGiftReward;
            View.BagGift.OnClaimButtonClick += ClaimGiftReward;
        }

        /// <summary>
        /// Applies the shown reward to the user info, then clears the pending reward and clicked
        /// entry so the next claim starts fresh. It needs _giftReward to be set.
        /// </summary>
        private void ClaimGiftReward()
        {
            View.BagGift.OnClaimButtonClick -= ClaimGiftReward;
            App.UserInfo.UpdateReward(new UserReward
            {
                Coins = _giftReward.Coins,
                Artifacts = _giftReward.ArtifactsAddedResult,
                Units = _giftReward.NewUnits,
                Spells = _giftReward.NewSpells, 
                Champions = _giftReward.NewChampions,
                Dust = _giftReward.Dust,
                Energy = _giftReward.Energy,
                Gems = _giftReward.Gems,
                Xp = _giftReward.ChampionXP,
            });
            _giftReward = null;
            _mailBoxItem = null;
            CheckClaimAll();
        }

        /// <summary>
        /// Debug popups fill the model with sample entries. Otherwise the server request is sent,
        /// and its reply comes back through OnGetMailBoxSignal.
        /// </summary>
        private void OnViewInit()
        {
            SendStatisticEventSignal.Dispatch(StatisticsEventType.SocialOpenMailbox);
            if (View.Data.IsDebug)
            {
                var tmp = new List<MailBoxVo>();
                // One pass adds one entry of each type plus a second artifact response, each with
                // a new id.
                for (int i = 0; i < 1; i++)
                {
                    var friendId = ObjectId.NewObjectId();
                    tmp.Add(new MailBoxVo {Id = ObjectId.NewObjectId(), CharacterId = friendId, Type = MailBoxType.GiftRequest});
                    tmp.Add(new MailBoxVo {Id = ObjectId.NewObjectId(), CharacterId = friendId, Type = MailBoxType.ArtifactResponce});
                    tmp.Add(new MailBoxVo {Id = ObjectId.NewObjectId(), CharacterId = friendId, Type = MailBoxType.EnergyResponce});
                    tmp.Add(new MailBoxVo {Id = ObjectId.NewObjectId(), CharacterId = friendId, Type = MailBoxType.ClanRequest});
                    tmp.Add(new MailBoxVo {Id = ObjectId.NewObjectId(), CharacterId = friendId, Type = MailBoxType.NewClanLeader});
                    tmp.Add(new MailBoxVo {Id = ObjectId.NewObjectId(), CharacterId = friendId, Type = MailBoxType.PromoGiftGems,
                        GameItem = new GemsGameItem {Amount = 4}
                    });
                    tmp.Add(new MailBoxVo {Id = ObjectId.NewObjectId(), CharacterId = friendId, Type = MailBoxType.PromoGiftEnergy,
                        GameItem = new EnergyGameItem {Amount = 6}
                    });
                    tmp.Add(new MailBoxVo {Id = ObjectId.NewObjectId(), CharacterId = friendId, Type = MailBoxType.PromoGiftBag, 
                        GameItem = new SpellGameItem{Id = 22}
                    });
                    tmp.Add(new MailBoxVo {Id = ObjectId.NewObjectId(), CharacterId = friendId, Type = MailBoxType.ArtifactResponce, 
                        GameItem = new ArtifactGameItem {Amount = 6}
                    });
                }
                MailBoxModel.AddValue(tmp);
                // The listener is called directly because no server reply will trigger it in debug
                // mode.
                OnGetMailBoxListener();
            }
            else
            {
                GetMailBoxSignal.Dispatch();
            }
        }

        /// <summary>
        /// Rebuilds the list from the model and sets the Claim All button from whether any entry is
        /// still active.
        /// </summary>
        private void OnGetMailBoxListener()
        {
            View.MailBoxList.Init(MailBoxModel.MailBoxValues);
            View.ClaimAllBtn.SetEnabled(View.MailBoxList.HasActiveItems);
        }

        private void OnClickInvite()
        {
            SendStatisticEventSignal.Dispatch(StatisticsEventType.SocialMailboxPressInvite);
            // Both branches open another view and close the mailbox.
            if(App.UserData.SocialLinked)
            {
                ViewManager.AddView("InviteFriendsPopup", new InviteFriendsVO());
                View.Close();
            }
            else
            {
                ViewManager.AddView("SocialLoginPopup", null);
                View.Close();
            }
        }

        private void OnClickSendGift()
        {
            SendStatisticEventSignal.Dispatch(StatisticsEventType.SocialMailboxPressSendGift);
            // When linked, the gift view is opened with SetView and this method does not close the
            // mailbox itself.
            if (App.UserData.SocialLinked)
            {
                ViewManager.SetView("SendGiftPopup", null);
            }
            else
            {
                ViewManager.AddView("SocialLoginPopup", null);
                View.Close();
            }
        }

        /// <summary>
        /// Called after each claim or click, so the button turns off once no active entry is left.
        /// </summary>
        private void CheckClaimAll()
        {
            View.ClaimAllBtn.SetEnabled(View.MailBoxList.HasActiveItems);
        }
    }

}
