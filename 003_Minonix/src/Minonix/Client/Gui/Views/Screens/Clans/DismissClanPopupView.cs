/*
 * Confirmation popup for disbanding the clan, showing the badge from the view model's clan info.
 * Dismiss closes as a cancel while a clan boss attack is in progress. Otherwise it asks
 * ClanService to disband and closes with Dismissed true on success, while a failure is only logged
 * and the popup stays open. Cancel and the boss-start signal both close with Dismissed false.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.ClanBadges;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Motor.Shared;
using UnityEngine;

using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Gui.Views.Screens.Clans
{
	public class DismissClanPopupView : HeroesPopup<DismissClanPopupViewModel>
	{
		[SerializeField] [UsedImplicitly]
		private tk2dUIItem _dismissBtn;

		[SerializeField] [UsedImplicitly]
		private tk2dUIItem _cancelBtn;

		[SerializeField] [UsedImplicitly]
		private Transform _badgeContainer;

		[Inject] public IBadgeFactory BadgeFactory { get; set; }
		[Inject] public IApp App { get; set; }
		[Inject] public IClanModel ClanModel { get; set; }
		[Inject] public ClansSingnals.StartClanBossClanSignal StartClanBossClanSignal { get; set; }
		[Inject] public IClanService ClanService { get; set; }

		public bool Dismissed { get; private set; }

		/// <summary>
		/// Dismissed is reset so every showing starts unanswered, and the badge is placed at the
		/// centre of its container.
		/// </summary>
		protected override void Init()
		{
			Dismissed = false;
			var badge = BadgeFactory.GetBadgeView(Data.ClanInfo.Logo);
			badge.transform.SetParent(_badgeContainer, false);
			badge.transform.localPosition = Vector3.zero;
		}

		protected override void Start()
		{
			base.Start();

			_dismissBtn.OnClick += DismissBtnClickHandler;
			_cancelBtn.OnClick += CancelBtnClickHandler;
			StartClanBossClanSignal.AddListener(StartClanBossClanSignalListener);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			_dismissBtn.OnClick -= DismissBtnClickHandler;
			_cancelBtn.OnClick -= CancelBtnClickHandler;
			StartClanBossClanSignal.RemoveListener(StartClanBossClanSignalListener);
		}

		/// <summary>
		/// A clan boss fight starting while the popup is open closes it as a cancel.
		/// </summary>
		private void StartClanBossClanSignalListener(int bossId)
		{
			CancelBtnClickHandler();
		}

		private void DismissBtnClickHandler()
		{
			// A non-empty attacking character means a boss attack is in progress, so disbanding is
			// refused by closing as cancel.
			if (ClanModel.ActiveClanBossInfo.AttackingCharacterId != ObjectId.Empty)
			{
				CancelBtnClickHandler();

				return;
			}

			ClanService.DisbandClan(
				delegate {
					Answer(true);
				},
				delegate(DisbandClanFail.FailedReason failReason) {
					LogService.Error(this, LogType.Clans, "clan disband failed: {0}", failReason);
				});
		}

		private void CancelBtnClickHandler()
		{
			Answer(false);
		}

		/// <summary>
		/// Dismissed is set before Close is called.
		/// </summary>
		private void Answer(bool dismiss)
		{
			Dismissed = dismiss;
			Close();
		}
	}
}
