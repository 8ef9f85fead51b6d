/*
 * Connects the no-energy popup to purchases, social requests and rewarded video ads. When the
 * popup requests an amount, the mediator fetches its gem price, stores it and waits for one energy
 * change. After each change it either closes the popup or re-prices one unit less. Buying with
 * enough gems goes through the market service; otherwise the player is sent to get gems. A
 * purchase or a watched video then either starts the pending mission or closes the popup. View and
 * static Supersonic listeners are added in OnRegister and removed in OnRemove.
 */
using System;
using Minonix.Client.Core;
using Minonix.Client.Core.AsyncToken;
using Minonix.Client.Core.Market;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.AskFriendsPopup;
using Minonix.Client.Gui.Views.Popup.NotEnoughResources.Signals;
using Minonix.Client.Gui.Views.Popup.OutOfResources;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Views.Popup.StartMission;
using Minonix.Client.Market.Items;
using Minonix.Client.Scene;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.Sounds;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Minonix.Client.Store;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Scripts.Core.Services;
using Statics;
using strange.extensions.mediation.impl;
using UnityEngine.SceneManagement;

namespace Minonix.Client.Gui.Views.Popup.NotEnoughResources
{
	public class NotEnoughEnergyMediator : Mediator
	{
		[Inject]
		public NotEnoughEnergyPopup View { get; set; }

		[Inject]
		public IApp App { get; set; }
		
		[Inject]
		public IViewManager ViewManager { get; set; }	

		[Inject]
		public IPurchaseProxy PurchaseProxy { get; set; }

		[Inject]
		public IMissionProxy MissionProxy { get; set; }

		[Inject]
		[UsedImplicitly]
		public IMarketService MarketService { get; private set; }

		[Inject]
		[UsedImplicitly]
		public SendStatisticEventSignal SendStatisticEventSignal { get; private set; }

		[Inject]
		[UsedImplicitly]
		public ViewedRewardedVideoAdSignal ViewedRewardedVideoAdSignal { get; private set; }

		[Inject]
		[UsedImplicitly]
		public ILoadMissionCommand LoadMissionCommand { get; private set; }

		/// <summary>
		/// Gem price last reported for the offered energy. It stays 0 until the first price reply,
		/// so the buy check compares against 0 before then.
		/// </summary>
		private int _energyCost;

		public override void OnRegister()
		{
			base.OnRegister();
			View.BuyButtonClickSignal.AddListener(BuyButtonClickHandler);
			View.AskButtonClickSignal.AddListener(OnAskFriendsClick);
			View.FreeEnergyButtonClickSignal.AddListener(OnFreeEnergy);
			View.SelectEnergyForBuySignal.AddListener(GetEnergyHandler);
			View.ClosePopupSignal.AddListener(OnCloseAction);

			// These events are static, so each subscription here has a matching removal in
			// OnRemove.
			SupersonicEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideoAdRewarded;
			SupersonicEvents.onRewardedVideoShowFailEvent += OnRewardedVideoShowFail;
			SupersonicEvents.onVideoStartEvent += OnVideoStart;
			SupersonicEvents.onVideoEndEvent += OnVideoEnd;
		}

		public override void OnRemove()
		{
			View.BuyButtonClickSignal.RemoveListener(BuyButtonClickHandler);
			View.AskButtonClickSignal.RemoveListener(OnAskFriendsClick);
			View.FreeEnergyButtonClickSignal.RemoveListener(OnFreeEnergy);
			View.SelectEnergyForBuySignal.RemoveListener(GetEnergyHandler);
			View.ClosePopupSignal.RemoveListener(OnCloseAction);

			SupersonicEvents.onRewardedVideoAdRewardedEvent -= OnRewardedVideoAdRewarded;
			SupersonicEvents.onRewardedVideoShowFailEvent -= OnRewardedVideoShowFail;
			SupersonicEvents.onVideoStartEvent -= OnVideoStart;
			SupersonicEvents.onVideoEndEvent -= OnVideoEnd;
			base.OnRemove();
		}

		private void OnAskFriendsClick()
		{
			// Without a linked social account, the player is sent to the social login popup first.
			if (App.UserData.SocialLinked)
			{
				ViewManager.SetView("AskFriendsPopup", new AskFriendVo());
			}
			else
			{
				ViewManager.SetView("SocialLoginPopup", null);
			}
		}

		private void BuyButtonClickHandler()
		{
			// Compares the gem balance with the price from the latest OnGetEnergyForBuy reply.
			if (App.UserInfo.Wallet.GetCurrencyValue(Common.Models.CurrencyType.Gems) >= _energyCost)
			{
				// Analytisc event start
				if (View.Data.MissionId == 0)
				{
					// With no mission id the event records only the amount; otherwise the
					// mission's campaign index is sent as well.
					SendStatisticEventSignal.Dispatch(StatisticsEventType.GetMaxEnergy, View.Data.Amount);
				}
				else
				{
					SendStatisticEventSignal.Dispatch(StatisticsEventType.GetEnergyBeforeBattle, App.Settings.CampaignSettings.GetMissionIndex(View.Data.MissionId), View.Data.Amount);
				}
				// Analytics event end

				MarketService.Buy(new Energy((int)View.Data.Amount), new Responder(OnBuyEnergySucceed,OnBuyEnergyFailed));
			}
			else
			{
				// Outside the battle scene a gems popup is shown. In battle, all views close and
				// the map scene loads with a handler that opens the gems shop.
				if (SceneManager.GetActiveScene().name != "Battle")
				{
					ViewManager.SetView("NotEnoughResourcesPopup", new NotEnoughResourcesVO { Type = NotEnoughResourcesType.Gems });
				}
				else
				{
					ViewManager.CloseAllViews(true);
					SceneLoader.Instance.LoadScene("Map").PushHandler(new OpenShopHandler(MarketItemType.Gems));
				}		
			}
		}

		private void OnBuyEnergySucceed(object succeed)
		{
			// The pending mission starts only when the popup was opened with the StartMission
			// action; otherwise the popup just closes.
			if (View.Data.OnBuyCompleteActionType == OnBuyCompleteActionType.StartMission)
			{
				ViewManager.CloseAllViews(true);
				StartMission();
			}
			else
			{
				View.Close();
			}
		}

		private void OnBuyEnergyFailed(object failed)
		{
			LogService.Warning(this, LogType.Store, failed.ToString());
		}

		private void StartMission()
		{
			// A mission starts only with at least three units in the deck; with fewer, the
			// guardians popup is shown instead.
			if (App.PlayerChampion.UserChampion.Deck.Units.Count >= 3)
			{
				MissionProxy.MissionStart(View.Data.MissionId, OnMissionStartSucceed, OnMissionStartFailed, false);
			}
			else
			{
				ViewManager.SetView("NotEnoughResourcesPopup", new NotEnoughResourcesVO
				{
				    Type = NotEnoughResourcesType.Guardians, 
                    GameChampion = App.PlayerChampion
                });
			}
		}

		private void OnMissionStartSucceed()
		{
			// Loads the mission only after the server has accepted the start.
			LoadMissionCommand.Execute(View.Data.MissionId, false);
		}

		private void OnMissionStartFailed()
		{
			GlobalErrorHandler.ShowErrorInfoPopup("Try again, please!");
		}

		private void GetEnergyHandler(int amount)
		{
			PurchaseProxy.GetEnergyForBuy(amount, OnGetEnergyForBuy);
		}

		private void OnGetEnergyForBuy(int countEnergy, int countGems)
		{
			// Stored for the gem check in BuyButtonClickHandler.
			_energyCost = countGems;
			View.SetEnergyForBuy(countEnergy, countGems);

			// Subscribes for a single energy change; OnEnergyChangeHandler and OnCloseAction
			// remove this subscription.
			App.UserInfo.Energy.Changed += OnEnergyChangeHandler;
		}

		private void OnEnergyChangeHandler(int newAmount)
		{
			// Unsubscribes first, so the re-request below adds exactly one new subscription.
			App.UserInfo.Energy.Changed -= OnEnergyChangeHandler;

			// Example: with Amount 3 and energy below max, Amount becomes 2 and a new price is
			// requested for 2. With Amount 1 the popup closes, because 1 - 1 is 0.
			if (App.UserInfo.IsMaxEnergy || ((int)View.Data.Amount - 1) == 0)
			{
				View.Close();
			}
			else
			{
				View.Data.Amount = ((int)View.Data.Amount - 1);
				GetEnergyHandler((int)View.Data.Amount);
			}


		}

		private void OnCloseAction()
		{
			// Drops any pending energy-change subscription, so a closed popup is not re-priced.
			App.UserInfo.Energy.Changed -= OnEnergyChangeHandler;
		}

		private void OnFreeEnergy()
		{
			// The outcome arrives through the Supersonic events subscribed in OnRegister.
			Supersonic.Agent.showRewardedVideo();
		}

		private void OnRewardedVideoShowFail(SupersonicError supersonicError)
		{
			LogService.Warning(this, Minonix.Core.Logger.LogType.Core, "Rewarded video ad show failed: {0}", supersonicError.getDescription());
			View.Close();
		}

		private void OnRewardedVideoAdRewarded(SupersonicPlacement supersonicPlacement)
		{
			LogService.Log(this, Minonix.Core.Logger.LogType.Core, "Rewarded video ad viewed: {0}", supersonicPlacement.getPlacementName());
			// Hands OnVideoRewarded to the signal's listeners as the follow-up action.
			ViewedRewardedVideoAdSignal.Dispatch(OnVideoRewarded);
		}

		private void OnVideoStart()
		{
			LogService.Log(this, Minonix.Core.Logger.LogType.Core, "Video ads started.");
			// Mutes all game audio while the ad plays; OnVideoEnd turns it back on.
			SoundController.AudioManager.MasterState = false;
		}

		private void OnVideoEnd()
		{
			LogService.Log(this, Minonix.Core.Logger.LogType.Core, "Video ads ended.");
			SoundController.AudioManager.MasterState = true;
		}

		private void OnVideoRewarded()
		{
			// Same follow-up as a gem purchase: start the pending mission or close the popup.
			if (View.Data.OnBuyCompleteActionType == OnBuyCompleteActionType.StartMission)
			{
				ViewManager.CloseAllViews(true);
				StartMission();
			}
			else
			{
				View.Close();
			}
		}
	}
}
