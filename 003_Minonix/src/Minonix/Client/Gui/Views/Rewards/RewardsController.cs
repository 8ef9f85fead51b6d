/*
 * Shows a reward as a row of cards and walks the player through them one at a time. Init hands the
 * reward to the RewardsList, and Show spins the view in and then calls ShowNext(0). A click on an
 * item either advances to the next card or opens the matching card details popup; closing that
 * popup also advances. When the index passes the last item, or the list is empty,
 * OnCompleteShowAction fires. A subscriber to OnShowReward takes over the stepping entirely.
 */
using System;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.New.GuardianDetails.Domain;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using strange.extensions.command.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Rewards
{
	public class RewardsController : global::Scripts.Common.View
	{
		/// <summary>
		/// Timings for the intro tween in StartShow: it starts after DelayTime and rotates back
		/// over MoveTime with a back-out ease.
		/// </summary>
		protected const float MoveTime = 0.4f;
		protected const GoEaseType TweenType = GoEaseType.BackOut;
		protected const float DelayTime = 0.4f;

		[SerializeField]
		private RewardsList _rewardList;

		[SerializeField]
		private Transform _viewTransform;

		[SerializeField]
		private Transform _centerTransform;

		private SpellCardDetailsPopup _spellCardDetailsPopup = null;

		private GuardianCardDetailsPopup _guardianCardDetailsPopup = null;

		private ChampionCardDetailsPopup _championCardDetailsPopup = null;

		/// <summary>
		/// Index of the card whose details popup is open, so OnDetailsHide knows where to resume.
		/// </summary>
		private int _currentIndex;

		#region Injections

		[Inject]
		[UsedImplicitly]
		public IViewManager ViewManager { get; set; }

		#endregion

		#region Fields

		public RewardsList RewardList { get { return _rewardList; } }
		public Transform ViewTransform { get { return _viewTransform; } }
		public Transform CenterTransform { get { return _centerTransform; } }
		public Vector3 StartPosition { get; set; }

		public event Action OnCompleteShowAction;
		public event Action<int> OnShowReward;

		#endregion

		#region Methods

		/// <summary>
		/// Resets the list scale because Hide may have tweened it to zero; this overload always
		/// counts dust and coins as cards.
		/// </summary>
		public void Init(BattleReward battleReward)
		{
			_rewardList.gameObject.SetActive(true);
			_rewardList.transform.localScale = Vector3.one;
			_rewardList.Init(battleReward, true);
		}

		public virtual void Show()
		{
			if (_rewardList.Items.Length > 0)
			{
				StartShow();
			}
			else if (OnCompleteShowAction != null)
			{
				OnCompleteShowAction();
			}
		}

		public void HideResult()
		{
			_rewardList.Clear();
			_rewardList.gameObject.SetActive(false);
		}

		/// <summary>
		/// Shrinks the list to zero over 0.2 seconds, moving it toward the center transform when
		/// one is set; OnDisable restores the scale.
		/// </summary>
		public void Hide()
		{
			GoTweenConfig config = new GoTweenConfig();

			if (_centerTransform != null)
			{
				config.position(_centerTransform.position);
			}
			config.scale(Vector3.zero);
			config.setEaseType(GoEaseType.Linear);
			config.onComplete(null);

			Go.to(_rewardList.transform, 0.2f, config);
		}

		public void Init(BattleReward battleReward, bool dustAndCoinsAsView)
		{
			RewardList.gameObject.SetActive(true);
			RewardList.Init(battleReward, dustAndCoinsAsView);
		}

		/// <summary>
		/// Converts the user reward into a BattleReward so the list has a single input type;
		/// missing coin, dust or gem amounts become 0.
		/// </summary>
		public void Init(UserReward userReward, bool dustAndCoinsAsView)
		{
			BattleReward battleReward = new BattleReward
			{
				NewArtifactsAddedResult = userReward.Artifacts,
				Coins = userReward.Coins == null ? 0 : (int)userReward.Coins,
				Dust = userReward.Dust == null ? 0 : (int)userReward.Dust,
				Gems = userReward.Gems == null ? 0 : (int)userReward.Gems,
				NewSpells = userReward.Spells,
				NewUnits = userReward.Units
			};

			RewardList.gameObject.SetActive(true);
			RewardList.Init(battleReward, dustAndCoinsAsView);
		}

		#endregion

		#region Event handlers

		[UsedImplicitly]
		protected override void OnEnable()
		{
			base.OnEnable();
			// Subscribed only while enabled; OnDisable removes the handler again.
			_rewardList.ItemClicked += BattleRewardElementAnimationComplete;
		}

		protected override void Awake()
		{
			base.Awake();
			// Records the layout position before anything moves the view; the list starts hidden
			// until an Init call activates it.
			StartPosition = _viewTransform.localPosition;
			_rewardList.gameObject.SetActive(false);
		}

		#endregion

		#region Utilites

		protected void ShowNext(int positionIndex)
		{
			// A subscriber replaces the default stepping: no item is shown and completion is not
			// raised here.
			if (OnShowReward != null)
			{
				OnShowReward(positionIndex);
				return;
			}

			if (positionIndex < _rewardList.Items.Length)
			{
				_rewardList.Items[positionIndex].Show();
			}
			else if (OnCompleteShowAction != null)
			{
				OnCompleteShowAction();
			}
		}

		protected void BattleRewardElementAnimationComplete(Elements.CardRewardElement cardRewardElement)
		{
			// Cards flagged IsCardForDust skip the details popup and move straight on to the next
			// index.
			if (cardRewardElement.IsCardForDust)
			{
				ShowNext(cardRewardElement.CurrentIndex + 1);
			}
			else
			{
				ShowCardDetails(cardRewardElement.CurrentIndex);
			}
		}

		protected virtual void StartShow()
		{

			_rewardList.transform.localScale = Vector3.one;
			// Tilts the view 30 degrees about z, then tweens the rotation back to zero; the
			// tween's completion starts the card walk at index 0.
			_viewTransform.Rotate(new Vector3(0, 0, 30));

			GoTweenConfig config = new GoTweenConfig();

			config.delay = DelayTime;
			config.rotation(Vector3.zero);
			config.setEaseType(TweenType);
			config.onComplete((AbstractGoTween tween) => { ShowNext (0); });

			Go.to(_viewTransform, MoveTime, config);
		}

		private void ShowCardDetails(int positionIndex)
		{
			_currentIndex = positionIndex;

			// Only a full card (Fragments null) opens a details popup. RewardsList sets Fragments
			// when the reward added fragments, and such cards fall to the last branch and skip to
			// the next index.
			if (_rewardList.Items[positionIndex].GameUnit != null && _rewardList.Items[positionIndex].GameUnit.Fragments == null)
			{
				// Subscribed before the popup is requested so the add notification for this popup
				// is not missed.
				ViewManager.OnAddView += AddViewHandler;
				ViewManager.AddViewToCurrent("GuardianCardDetailsPopup",
					new GuardianDetailsData {GameUnit = _rewardList.Items[positionIndex].GameUnit, SaveFlagNew = true});
			}
			else if(_rewardList.Items[positionIndex].GameSpell != null && _rewardList.Items[positionIndex].GameSpell.Fragments == null)
			{
				ViewManager.OnAddView += AddViewHandler;
				ViewManager.AddViewToCurrent("SpellCardDetailsPopup", new SpellDetailsVO
				{
					GameSpell = _rewardList.Items[positionIndex].GameSpell,
					SaveFlagNew = true
				});
			}
			else if (_rewardList.Items[positionIndex].GameChampion != null && _rewardList.Items[positionIndex].GameChampion.Fragments == null)
			{
				ViewManager.OnAddView += AddViewHandler;
				ViewManager.AddViewToCurrent("ChampionCardDetailsPopup", new ChampionCardDetailsVO
				{
					CardChampion = _rewardList.Items[positionIndex].GameChampion,
					SaveFlagNew = true,
					ShowDeckBtn = true,
					IsBattleNow = true
				});
			}
			else
			{
				ShowNext(_currentIndex + 1);
			}
		}

		private void AddViewHandler(string viewName, IValueObject vo, ViewLayer layer)
		{
			// Unsubscribes on the first notification, so each ShowCardDetails call hooks at most
			// one popup.
			ViewManager.OnAddView -= AddViewHandler;

			if (viewName == "SpellCardDetailsPopup")
			{
				_spellCardDetailsPopup = (SpellCardDetailsPopup)ViewManager.GetView("SpellCardDetailsPopup");
				_spellCardDetailsPopup.OnHideViewComplete += OnDetailsHide;
			}
			else if (viewName == "GuardianCardDetailsPopup")
			{
				_guardianCardDetailsPopup = (GuardianCardDetailsPopup) ViewManager.GetView("GuardianCardDetailsPopup");
				_guardianCardDetailsPopup.OnHideViewComplete += OnDetailsHide;
			}
			else if (viewName == "ChampionCardDetailsPopup")
			{
				_championCardDetailsPopup = (ChampionCardDetailsPopup)ViewManager.GetView("ChampionCardDetailsPopup");
				_championCardDetailsPopup.OnHideViewComplete += OnDetailsHide;
			}
		}

		private void OnDetailsHide(AbstractView view)
		{
			// Removing the handler from all three cached popups is harmless for those that never
			// had it, since removing an absent delegate does nothing.
			if (_spellCardDetailsPopup != null)
			{
				_spellCardDetailsPopup.OnHideViewComplete -= OnDetailsHide;
			}
			
			if (_guardianCardDetailsPopup != null)
			{
				_guardianCardDetailsPopup.OnHideViewComplete -= OnDetailsHide;
			}

			if (_championCardDetailsPopup != null)
			{
				_championCardDetailsPopup.OnHideViewComplete -= OnDetailsHide;
			}

			ShowNext(_currentIndex + 1);
		}

		[UsedImplicitly]
		private void OnDisable()
		{
			// Also resets the list scale, undoing any shrink left by Hide.
			_rewardList.ItemClicked -= BattleRewardElementAnimationComplete;

			_rewardList.transform.localScale = Vector3.one;
		}

		#endregion
	}
}
