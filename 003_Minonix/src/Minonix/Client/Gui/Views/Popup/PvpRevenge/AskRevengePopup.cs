/*
 * Asks the player whether to take revenge on an opponent within a countdown. Init starts the timer
 * from the value object, Update ticks it down and closes at expiry, and the buttons dispatch
 * signals for listeners. OnPvpRevengeCanceled stops the timer and swaps the buttons for an OK
 * button that closes the popup.
 */
using System;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.PvpRevenge {
	public class AskRevengePopup : HeroesPopup<AskRevengeVo> {
		[SerializeField] private tk2dUIItem _refuseBtn;
		[SerializeField] private tk2dUIItem _acceptBtn;

		[SerializeField] private Text _playerName;
		[SerializeField] private Text _timerText;

		[SerializeField] private GameObject _btnsGameObject;
		[SerializeField] private tk2dUIItem _okButton;

		/// <summary>
		/// This holds the seconds left. A negative value means the countdown is stopped, which is
		/// also the state before Init.
		/// </summary>
		private float _revengeAvailabilityTime = -1;

		public Signal OnRefuseSignal = new Signal();
		public Signal OnAcceptSignal = new Signal();

		protected override void Init() {
			_revengeAvailabilityTime = (float)Data.TimeSpan.TotalSeconds;
			_timerText.text = Mathf.RoundToInt(_revengeAvailabilityTime).ToString();
			_playerName.text = Data.OpponentName;
		}

		void Update() {
			// A TimeSpan of zero closes on the first frame. A negative TimeSpan leaves the timer
			// stopped, so the popup never closes by itself.
			if (_revengeAvailabilityTime < 0) {
				return;
			}

			_revengeAvailabilityTime -= Time.deltaTime;
			if (_revengeAvailabilityTime >= 0) {
				_timerText.text = Mathf.RoundToInt(_revengeAvailabilityTime).ToString();
			} else {
				Close();
			}
		}

		public void OnPvpRevengeCanceled() {
			_revengeAvailabilityTime = -1;
			_timerText.text = string.Empty;
			_btnsGameObject.SetActive(false);
			_okButton.gameObject.SetActive(true);
			_okButton.OnClick += OkButtonOnClick;
		}

		private void OkButtonOnClick() {
			_okButton.OnClick -= OkButtonOnClick;
			Close();
		}

		protected override void OnEnable() {
			base.OnEnable();
			_refuseBtn.OnClick += RefuseBtnOnClick;
			_acceptBtn.OnClick += AcceptBtnOnClick;
		}

		private void AcceptBtnOnClick() {
			if (ValueObject.IsDebug) {
				Close();
			} else {
				// Listeners are removed before dispatching, so a repeated click cannot send a
				// signal twice. In debug mode the popup just closes.
				RemoveListeners();
				OnAcceptSignal.Dispatch();
			}
		}

		private void RefuseBtnOnClick() {
			if (ValueObject.IsDebug) {
				Close();
			} else {
				RemoveListeners();
				OnRefuseSignal.Dispatch();
			}
		}

		private void RemoveListeners() {
			_refuseBtn.OnClick -= RefuseBtnOnClick;
			_acceptBtn.OnClick -= AcceptBtnOnClick;
		}

		protected override void OnDisable() {
			base.OnDisable();
			// Mirrors OnEnable; removing handlers that a click already removed is a no-op.
			RemoveListeners();
		}
	}
}
