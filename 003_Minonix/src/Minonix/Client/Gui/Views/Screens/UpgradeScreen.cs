/*
 * Runs the upgrade tab for the current guardian. When the tab is enabled, it either shows a
 * maxed-out state, or loads the upgrade price and predicted result. That data comes from a cache
 * keyed by guardian id plus level, or from the server. A click checks dust first and then coins,
 * opening a popup for the first shortfall; otherwise it starts the dust and card animations and
 * sends the upgrade request at the same time. The result is shown only after both the animation
 * and the server reply have arrived. Continue hides the button, and the hide event resets the
 * visuals and calls InitUpgrade again for the new level.
 */
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Core.Extensions;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Market.BuySuccessActions;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Scripts.Common;
using UnityEngine;
using Minonix.Client.Gui.Widgets;
using Minonix.Client.Statistics;
using Minonix.Client.Statistics.Signals;
using Minonix.Client.Statistics.Events;
using System;
using Minonix.Client.Gui.Views.Screens.WorldBoss;
using Minonix.Client.Common.ModelsExt;
using Minonix.Client.Gui.Views.Popup.OutOfResources;
using Minonix.Client.Gui.Views.Popup.NotEnoughResources;

namespace Minonix.Client.Gui.Views.Screens
{
	public class UpgradeScreen : View
	{
		#region Inspector variables

		[SerializeField] private UpgradeEvolveScreenView _screenView;
		[SerializeField] private CardAfterUpgrade _cardAfterUpgrade;
		[SerializeField] private DustProgressBar _dustProgressBar;
		[SerializeField] private UpgradeButton _upgradeButton;
		[SerializeField] private GameObject[] _contentForDisable;
		[SerializeField] private GameObject _tabLight;

		#endregion

		/// <summary>
		/// These two form a rendezvous: whichever of the animation end or the server reply comes
		/// second calls UpgradeComplete.
		/// </summary>
		private bool _isCanShowResult;
		private GameUnit _upgradedUnit;
		private int _upgradePriceInCoins;
		private int _dustCount;
		private int _dustPriceInGems;
		/// <summary>
		/// Keyed by GuardianIdWithLevel, so an entry stops being used once the guardian's level
		/// changes.
		/// </summary>
		private readonly Dictionary<string, GetUnitUpgradeInfoSuccess> _unitsUpdateData = new Dictionary<string, GetUnitUpgradeInfoSuccess>();
		private AbstractView _notEnoughResourcesPopup;

		[UsedImplicitly]
		[Inject]
		public IViewManager ViewManager { get; set; }

		[UsedImplicitly]
		[Inject]
		public IApp App { get; set; }

		[UsedImplicitly]
		[Inject]
		public ISettings Settings { get; set; }

		[UsedImplicitly]
		[Inject]
		public SendStatisticEventSignal SendStatisticEventSignal { get; set; }

		protected override void OnEnable()
		{
			base.OnEnable();
			WindowView.Instance.TitleKey = "window_upgrade_title";
			_tabLight.gameObject.SetActive(false);
			_upgradeButton.Hide();
			InitUpgrade();
			_screenView.DoUpgradeSignal.AddListener(UpgradeButtonOnClick);
			_dustProgressBar.OnAnimationComplete += OnDustAnimationComplete;
		}

		private void OnDisable()
		{
			_screenView.Inited = false;
			_upgradeButton.OnClick -= OnContinueClick;
			_screenView.BlockScreen.Background.OnClick -= OnContinueClick;
			_upgradeButton.OnClick -= UpgradeButtonOnClick;
			_upgradeButton.OnClick -= GoToEvolveOnUpgradeButtonOnClick;
			_upgradeButton.OnShowBtnAction -= OnButtonShow;
			_upgradeButton.OnHideActionBtn -= OnHideBtn;
			// Prices are zeroed so no stale cost survives into the next enable before fresh data
			// is loaded.
			_dustPriceInGems = _upgradePriceInCoins = 0;
			_screenView.DoUpgradeSignal.RemoveListener(UpgradeButtonOnClick);
			_dustProgressBar.OnAnimationComplete -= OnDustAnimationComplete;
		}

		private void InitUpgrade()
		{
			if (_screenView.Guardian.IsMaxLevel(Settings.BaseWeightsSettings))
			{
				_screenView.Inited = true;
				// Guardian has max level
				SetContentVisible(false);

				if (!_screenView.Guardian.IsMaxEvolve())
				{
					_upgradeButton.CurrencyImg.gameObject.SetActive(false);
					_upgradeButton.CardMaxLevel();
					_upgradeButton.OnClick += GoToEvolveOnUpgradeButtonOnClick;

					_upgradeButton.Show(0f, 0f);
				}
				else
				{
					_upgradeButton.CardMaxLevelAndEvolve();	
				}

				_cardAfterUpgrade.InitDataBeforeUpgrade(_screenView.Guardian);
				// The parameterless overload is used because there is no next-level unit to
				// preview.
				_cardAfterUpgrade.InitDataAfterUpgrade();
			}
			else
			{
				SetContentVisible(true);
				_upgradeButton.CardNotMaxLevel();
				_cardAfterUpgrade.InitDataBeforeUpgrade(_screenView.Guardian);
				if (_unitsUpdateData.ContainsKey(_screenView.GuardianIdWithLevel))
				{
					GetUnitUpgradeInfoSuccess userData = _unitsUpdateData[_screenView.GuardianIdWithLevel];
					_cardAfterUpgrade.InitDataAfterUpgrade(App.GameFactory.CreateGameUnit(userData.Unit, null));
					// Cached data is reused only while the wallet covers its dust cost. For
					// example, cached Dust 120 against a wallet of 80 triggers a new request
					// instead.
					if (userData.Dust > App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Dust))
					{
						_screenView.GetNextUpgradeSignal.Dispatch(InitDataForUpdate);
					}
					else
					{
						InitDataForUpdate(userData);
					}
				}
				else
				{
					_screenView.GetNextUpgradeSignal.Dispatch(InitDataForUpdate);
				}
			}
		}

		private void InitDataForUpdate(Motor.Protocol.Messages.GetUnitUpgradeInfoSuccess userData)
		{
			// Adds or overwrites, so a refetch replaces the earlier entry for the same id and
			// level.
			if (!_unitsUpdateData.ContainsKey(_screenView.GuardianIdWithLevel))
			{
				_unitsUpdateData.Add(_screenView.GuardianIdWithLevel, userData);
			}
			else
			{
				_unitsUpdateData[_screenView.GuardianIdWithLevel] = userData;
			}

			_dustCount = userData.Dust;
			_dustPriceInGems = userData.Gems;
			_upgradePriceInCoins = userData.Coins;
			_dustProgressBar.CurrentCount = userData.Dust;
			_dustProgressBar.DustButton.DustGemsCost = userData.Gems;
			_dustProgressBar.GuardIdentifier = _screenView.Guardian.Identifier;
			_dustProgressBar.Init();
			_upgradeButton.Cost = userData.Coins;
			_cardAfterUpgrade.InitDataAfterUpgrade(App.GameFactory.CreateGameUnit(userData.Unit, null));
			_upgradeButton.Show(0f, 0f);
			// The click handler is attached only after prices are set, so a click never uses zero
			// costs.
			_upgradeButton.OnClick += UpgradeButtonOnClick;
			_screenView.Inited = true;
			if (_screenView.OnInit != null)
			{
				_screenView.OnInit();
			}
		}

		private void UpgradeButtonOnClick()
		{
			// One-shot: it is re-attached by the out-of-resources callback, by the not-enough
			// popup closing, or by InitDataForUpdate after a refresh.
			_upgradeButton.OnClick -= UpgradeButtonOnClick;
			
			if (App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Dust) < _dustCount)
			{
				ViewManager.AddView("OutOfResourcesPopup", new OutOfResourcesVO
				{
					OutOfResourcesType = Popup.OutOfResources.OutOfResourcesType.Dust,
					OnBuyCompleteActionType = OnBuyCompleteActionType.DoUpgrade,
					Amount = _dustCount - App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Dust),
					DustCostInGems = _dustPriceInGems,
					CallbackAction = UpdateUpgradeScreen,
					CardIdForUpgrade = _screenView.Guardian.Identifier.ToString(),
				});
			}
			else if (App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Coins) < _upgradePriceInCoins)
			{
				ViewManager.AddView("NotEnoughResourcesPopup",
					new NotEnoughResourcesVO
					{
						Type = Popup.NotEnoughResources.NotEnoughResourcesType.Coins,
						NotEnoughResourcesActionType = NotEnoughResourcesActionType.Upgrade,
					});
				// The popup is looked up right after adding it, to hear when it closes and
				// re-enable the button.
				_notEnoughResourcesPopup = ViewManager.GetView("NotEnoughResourcesPopup");
				if(_notEnoughResourcesPopup != null)
				{
					_notEnoughResourcesPopup.OnCloseView += OnNotEnoughPopupClose;
				}
			}
			else
			{
				_screenView.Inited = false;
				_screenView.SetBlockScreen();
				_upgradeButton.Hide();
				// The card animation is passed as the dust bar's completion callback, so it runs
				// after the bar fills.
				_dustProgressBar.Animate(_cardAfterUpgrade.Animate);
				_dustProgressBar.ShowCongratulationText();
				_cardAfterUpgrade.OnCompleteAnimationAction += OnCompleteAnimationAction;
				// The request runs alongside the animation; OnUpgradeCompleteHandler may fire
				// before or after OnCompleteAnimationAction.
				_screenView.UpgradeUnitSignal.Dispatch(_dustCount, _upgradePriceInCoins, OnUpgradeCompleteHandler);
				// Back during an upgrade only undoes the visuals; the request already sent is not
				// cancelled.
				_screenView.BackButton.OnClick += BackButtonOnClick;
			}
		}

		private void BackButtonOnClick()
		{
			_screenView.BackButton.OnClick -= BackButtonOnClick;
			_cardAfterUpgrade.OnCompleteAnimationAction -= OnCompleteAnimationAction;
			_upgradeButton.OnHideActionBtn -= OnHideBtn;
			_screenView.HideBlockScreen();
			_upgradeButton.MakeConfirmBtn(false);
			_dustProgressBar.HideCongratulationText();
			_dustProgressBar.ResetAnimationChanges();
			_cardAfterUpgrade.ResetAnimationChanges();
		}

		private void OnCompleteAnimationAction()
		{
			_cardAfterUpgrade.OnCompleteAnimationAction -= OnCompleteAnimationAction;
			_upgradeButton.MakeConfirmBtn(true);
			_isCanShowResult = true;
			// If the server already answered, the real upgraded unit is shown and the statistic is
			// sent now. Otherwise the cached predicted unit is shown, and the reply finishes the
			// job.
			if (_upgradedUnit != null)
			{
				_cardAfterUpgrade.AnimateNewCard(_upgradedUnit);
				UpgradeComplete();
			}
			else
			{
				// The key is still valid here because Guardian has not yet been replaced by a
				// reply.
				_cardAfterUpgrade.AnimateNewCard(App.GameFactory.CreateGameUnit(_unitsUpdateData[_screenView.GuardianIdWithLevel].Unit, null));
			}
		}

		private void OnUpgradeCompleteHandler(GameUnit upgradedUnit)
		{
			// A null reply is ignored, so no result or statistic is sent for it.
			if (upgradedUnit != null)
			{
				_upgradedUnit = upgradedUnit;
				// Replacing Guardian changes GuardianIdWithLevel, so the next InitUpgrade fetches
				// or looks up the new level.
				_screenView.Guardian = _upgradedUnit;
				if (_isCanShowResult)
				{
					UpgradeComplete();
				}
			}
		}
		
		private void UpgradeComplete()
		{
			_isCanShowResult = false;
			// _upgradedUnit's level is read before it is cleared, so the order of these lines
			// matters.
			SendStatisticEventSignal.Dispatch(StatisticsEventType.UpgradeSuccess, _screenView.Guardian.Identifier, _upgradedUnit.Level);
			_upgradedUnit = null;
		}

		private void OnDustAnimationComplete()
		{
			// Continue is enabled only once the button has finished appearing after the dust
			// animation.
			_upgradeButton.OnShowBtnAction += OnButtonShow;
			_upgradeButton.Show(-15f, 0f);
		}

		private void OnButtonShow()
		{
			_upgradeButton.OnShowBtnAction -= OnButtonShow;
			_upgradeButton.OnClick += OnContinueClick;	
			_screenView.BlockScreen.Background.OnClick += OnContinueClick;
		}

		/// <summary>
		/// Continue can come from the button or from a tap on the block-screen background; both are
		/// detached together so it fires once.
		/// </summary>
		private void OnContinueClick()
		{
			_upgradeButton.OnClick -= OnContinueClick;
			_screenView.BlockScreen.Background.OnClick -= OnContinueClick;
			_upgradeButton.OnHideActionBtn += OnHideBtn;
			_upgradeButton.Hide();
		}

		public void OnHideBtn()
		{
			// Call from upgradeButton.Hide() btn event
			_upgradeButton.OnHideActionBtn -= OnHideBtn;
			// Same reset as BackButtonOnClick, followed by a rebuild of the tab for the guardian's
			// new state.
			_screenView.BackButton.OnClick -= BackButtonOnClick;
			_screenView.HideBlockScreen();
			_upgradeButton.MakeConfirmBtn(false);
			_dustProgressBar.HideCongratulationText();
			_dustProgressBar.ResetAnimationChanges();
			_cardAfterUpgrade.ResetAnimationChanges();
			InitUpgrade();
		}

		/// <summary>
		/// Callback from the out-of-resources popup, which restores the one-shot upgrade click.
		/// </summary>
		private void UpdateUpgradeScreen()
		{
			_upgradeButton.OnClick += UpgradeButtonOnClick;
		}

		private void SetContentVisible(bool flag)
		{
			foreach (GameObject go in _contentForDisable)
			{
				// Hidden when the guardian is at max level and shown otherwise.
				go.SetActive(flag);	
			}
		}

		private void OnNotEnoughPopupClose(AbstractView view)
		{
			_notEnoughResourcesPopup.OnCloseView -= OnNotEnoughPopupClose;
			_upgradeButton.OnClick += UpgradeButtonOnClick;
		}

		private void GoToEvolveOnUpgradeButtonOnClick()
		{
			// UpgradeButton go to EvolveButton method
			_upgradeButton.OnClick -= GoToEvolveOnUpgradeButtonOnClick;
			_screenView.GoTo(UpdateType.Evolve);
		}
	}
}
