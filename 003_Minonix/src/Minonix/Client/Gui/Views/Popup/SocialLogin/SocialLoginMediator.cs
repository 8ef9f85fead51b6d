/*
 * Drives the social login popup: it shows the connect reward, runs the login through the event
 * dispatcher, links the account on the server and branches on the link result. When the popup
 * initialises, it records a statistic and either uses the cached ConnectReward or asks the proxy
 * for it, then fills the reward cards. A login click subscribes to the three login outcome events
 * before dispatching LOGIN. An account already linked to another character opens the override
 * popup instead of finishing the login.
 */
using System;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.Facebook;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Network;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.SocialNetwork.Data;
using Minonix.Client.SocialNetwork.Data.Statics;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Minonix.Utils;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Protocol.Authentication;
using Motor.Protocol.Messages;
using Motor.Protocol.Statistics;
using SmartLocalization;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Gui.Views.Popup.SocialLogin
{
	public class SocialLoginMediator : EventMediator
	{
		public SocialLoginMediator()
		{
		}

		[Inject]
		public SocialLoginPopup View { get; set; }

		[Inject]
		public ISocialNetworkProxy SocialNetworkProxy { get; set; }

		[Inject]
		public IMailBoxService MailBoxService { get; set; }

		[Inject]
		public IViewManager ViewManager { get; set; }

		[Inject]
		public ISocialConnectService SocialConnectService { get; set; }

		[Inject]
		public IApp App { get; set; }

		[Inject]
		public ISettings Settings { get; set; }

		[Inject]
		[UsedImplicitly]
		public IServerStatistics ServerStatistics { get; private set; }

		[Inject]
		public GetSocialFriendsSignal GetSocialFriendsSignal { get; set; }

		[Inject]
		public SendStatisticEventSignal SendStatisticEventSignal { get; set; }

		[Inject]
		[UsedImplicitly]
		public ISocialNetworkModel SocialNetworkModel { get; set; }

		/// <summary>
		/// The view raises OnInit from its Init, so this subscription must exist before the popup
		/// initialises. OnRemove detaches all three subscriptions.
		/// </summary>
		public override void OnRegister()
		{
			base.OnRegister();
			this.View.OnInit += this.OnPopupInit;
			this.View.SocialLoginClickSignal.AddListener(this.SocialLoginClickHandler);
			this.View.SocialCollectRewardSignal.AddListener(this.SocialCollectRewardHandler);
		}

		private void SocialCollectRewardHandler()
		{
			this.MailBoxService.CollectConnectReward(new Action<bool>(this.OnCompleteGetReward));
		}

		/// <summary>
		/// The view closes whether or not collection succeeded; the model flag records only a
		/// success.
		/// </summary>
		private void OnCompleteGetReward(bool success)
		{
			this.SocialNetworkModel.RewardForSocialConnectCollected = success;
			this.View.Close();
		}

		public override void OnRemove()
		{
			this.View.OnInit -= this.OnPopupInit;
			this.View.SocialLoginClickSignal.RemoveListener(this.SocialLoginClickHandler);
			this.View.SocialCollectRewardSignal.RemoveListener(this.SocialCollectRewardHandler);
			base.OnRemove();
		}

		/// <summary>
		/// A cached reward that has a unit counts as already fetched, so the proxy round trip is
		/// skipped. This also runs again whenever the view re-runs Init, for example after a
		/// cancelled login.
		/// </summary>
		private void OnPopupInit()
		{
			this.SendStatisticEventSignal.Dispatch(StatisticsEventType.SocialOpenLogin, new object[0]);
			if (this.SocialNetworkModel.ConnectReward != null && this.SocialNetworkModel.ConnectReward.ConnectRewardUnit != null)
			{
				this.OnGetRewardForConnect(true);
				return;
			}
			this.SocialNetworkProxy.GetRewardForConnect(new Action<bool>(this.OnGetRewardForConnect));
		}

		/// <summary>
		/// A false result means the reward could not be fetched. It is handled like a login error,
		/// which closes the popup. The claim state is offered only when the account is socially
		/// linked and the reward has not been collected yet.
		/// </summary>
		private void OnGetRewardForConnect(bool isConnect)
		{
			if (isConnect)
			{
				bool rewardForConnectAvailable = this.App.UserData.SocialLinked && !this.SocialNetworkModel.RewardForSocialConnectCollected;
				ConnectReward connectReward = this.SocialNetworkModel.ConnectReward;
				this.View.InitReward(connectReward.ConnectRewardDust, connectReward.ConnectRewardGems, this.App.GameFactory.CreateGameUnit(connectReward.ConnectRewardUnit, null), rewardForConnectAvailable);
			}
			else
			{
				this.OnLoginErrorHandler();
			}
		}

		/// <summary>
		/// Listeners are added on every click. RemoveListeners clears them on the cancel, error,
		/// logout and friends-loaded paths.
		/// </summary>
		private void SocialLoginClickHandler()
		{
			this.SendStatisticEventSignal.Dispatch(StatisticsEventType.SocialClickLogin, new object[0]);
			this.dispatcher.AddListener(SocialEvent.LOGIN_SUCCESS, new EmptyCallback(this.OnLoginSuccessHandler));
			this.dispatcher.AddListener(SocialEvent.LOGIN_CANCEL, new EmptyCallback(this.OnLoginCancelHandler));
			this.dispatcher.AddListener(SocialEvent.LOGIN_ERROR, new EmptyCallback(this.OnLoginErrorHandler));
			this.dispatcher.Dispatch(SocialEvent.LOGIN);
		}

		/// <summary>
		/// Drops only the success listener; the cancel and error listeners stay until a later
		/// handler calls RemoveListeners. The server link is then requested, and OnSocialConnect
		/// handles the answer.
		/// </summary>
		private void OnLoginSuccessHandler()
		{
			this.dispatcher.RemoveListener(SocialEvent.LOGIN_SUCCESS, new EmptyCallback(this.OnLoginSuccessHandler));
			this.SocialConnectService.Connect(new Action<ConnectResponse>(this.OnSocialConnect));
		}

		/// <summary>
		/// The success statistic is sent for every response, before the status is checked. Linked
		/// to current: store the social id and load the user and friends. Linked to other: fetch
		/// that character's info and show the override popup. Any other status logs the social
		/// session out and closes the popup.
		/// </summary>
		private void OnSocialConnect(ConnectResponse response)
		{
			this.SendStatisticEventSignal.Dispatch(StatisticsEventType.SocialLoginSuccess, new object[0]);
			if (response.Status == ConnectResponse.ConnectStatus.LINKED_TO_CURRENT || response.Status == ConnectResponse.ConnectStatus.LINKED_TO_CURRENT_REWARDED)
			{
				this.App.UserData.LinkedSocialId = SocialApiStatics.UserId;
				this.dispatcher.AddListener(SocialEvent.ON_GET_USER_AND_FRIENDS, new EmptyCallback(this.OnGetUserAndFriendsSucsess));
				this.dispatcher.Dispatch(SocialEvent.GET_USER_AND_FRIENDS);
				return;
			}
			if (response.Status == ConnectResponse.ConnectStatus.LINKED_TO_OTHER)
			{
				// Carries the other account's credentials to the override popup; CharacterInfo and
				// FacebookId are added once the character lookup returns.
				FacebookOverrideData overrideData = new FacebookOverrideData
				{
					AccountId = response.AccountId,
					CharacterId = response.CharacterId,
					PrivateKey = response.PrivateKey
				};
				this.ServerStatistics.GetCharacterInfo(response.CharacterId, delegate(CharacterInfo characterInfo)
				{
					overrideData.CharacterInfo = characterInfo;
					overrideData.FacebookId = SocialApiStatics.UserId;
					this.ViewManager.AddView("FacebookOverridePopup", overrideData);
					this.View.Close();
				}, delegate(string error)
				{
					LogService.Warning(this, LogType.Statistics, "Couldn't get character info: {0}", new object[]
					{
						error
					});
					this.dispatcher.AddListener(SocialEvent.LOGOUT_SUCCESS, new EmptyCallback(this.OnLogoutHandler));
					this.dispatcher.Dispatch(SocialEvent.LOGOUT);
				});
				return;
			}
			this.dispatcher.AddListener(SocialEvent.LOGOUT_SUCCESS, new EmptyCallback(this.OnLogoutHandler));
			this.dispatcher.Dispatch(SocialEvent.LOGOUT);
		}

		private void OnLogoutHandler()
		{
			this.RemoveListeners();
			this.View.Close();
		}

		/// <summary>
		/// Requests the friend list, then switches the view to its post-login state, passing
		/// whether the reward was already collected.
		/// </summary>
		private void OnGetUserAndFriendsSucsess()
		{
			this.dispatcher.RemoveListener(SocialEvent.ON_GET_USER_AND_FRIENDS, new EmptyCallback(this.OnGetUserAndFriendsSucsess));
			this.GetSocialFriendsSignal.Dispatch();
			this.RemoveListeners();
			this.View.OnLoginSuccess(this.SocialNetworkModel.RewardForSocialConnectCollected);
		}

		private void OnLoginCancelHandler()
		{
			this.RemoveListeners();
			this.View.OnLoginCancel();
		}

		private void OnLoginErrorHandler()
		{
			this.RemoveListeners();
			this.ViewManager.AddView("InfoPopup", new InfoVO
			{
				Type = InfoPopupStatics.CustomText,
				Title = LanguageManager.Instance.GetTextValue(LocalizedTextKey.SocialLoginErrorTitle.ToString()),
				Description = LanguageManager.Instance.GetTextValue(LocalizedTextKey.SocailLoginErrorDesc.ToString())
			});
			this.View.Close();
		}

		/// <summary>
		/// The EmptyCallback instances here are new ones, but delegates compare equal by target and
		/// method. These removals therefore match the listeners added in SocialLoginClickHandler.
		/// </summary>
		private void RemoveListeners()
		{
			this.dispatcher.RemoveListener(SocialEvent.LOGIN_SUCCESS, new EmptyCallback(this.OnLoginSuccessHandler));
			this.dispatcher.RemoveListener(SocialEvent.LOGIN_CANCEL, new EmptyCallback(this.OnLoginCancelHandler));
			this.dispatcher.RemoveListener(SocialEvent.LOGIN_ERROR, new EmptyCallback(this.OnLoginErrorHandler));
		}
	}
}
