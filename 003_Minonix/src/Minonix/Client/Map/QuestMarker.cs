/*
 * A map marker for one campaign mission. Initialize shows either the locked or the open state, the
 * index and the stars, and subscribes to the item's press and release events. A press counts as a
 * tap only if the pointer stays within about 0.7 cm of where it went down. On release, the marker
 * either opens the start-mission popup or dispatches the island reward signal. PositionIndex and
 * MissionStar are read during Initialize and Unlock, so they must be set first.
 */
using System;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup;
using Minonix.Client.Gui.Config;
using JetBrains.Annotations;
using Motor.Shared.Enums;
using UnityEngine;

namespace Minonix.Client.Map
{
	public class QuestMarker : global::Scripts.Common.View
	{
		[SerializeField, UsedImplicitly]
		private tk2dUIItem _uiItem;

		[SerializeField, UsedImplicitly]
		private tk2dTextMesh _index;

		[SerializeField, UsedImplicitly]
		private GameObject _openState;

		[SerializeField, UsedImplicitly]
		private GameObject _lockState;

		[SerializeField, UsedImplicitly]
		private GameObject _unlockAnimation;

		[SerializeField, UsedImplicitly]
		private GameObject _lastOpenAnimation;

		[SerializeField, UsedImplicitly]
		private tk2dSprite _lastMissionIcon;

		[SerializeField, UsedImplicitly]
		private MissionStars _missionStars;

		private bool _isPressed;
		private bool _isUnlocked;
		private bool _lastMission;
		private bool _rewardAvailable;
		private Vector2 _pointerDownPos;
		/// <summary>
		/// 12 is used only until CalculateRange replaces it with a pixel distance based on DPI.
		/// </summary>
		private float _clickShiftRange = 12f;

		public event Action<QuestMarker> OnSelect;

		[UsedImplicitly, Inject]
		public IViewManager ViewManager { get; set; }

		[UsedImplicitly, Inject]
		public OpenIslandRewardPopupSignal OpenIslandRewardPopupSignal { get; private set; }

		public int PositionIndex { get; set; }

		public int MissionId { get; set; }

		public int EnergyCost { get; set; }

		public MissionStar MissionStar { get; set; }

		/// <summary>
		/// rewardAvailable decides whether a locked last mission still accepts taps and shows its
		/// icon.
		/// </summary>
		public void Initialize(bool isUnlocked, bool lastMission, bool rewardAvailable)
		{
			_isUnlocked = isUnlocked;
			_lastMission = lastMission;
			_rewardAvailable = rewardAvailable;
			_lockState.SetActive(!_isUnlocked);
			_openState.SetActive(_isUnlocked);
			_missionStars.gameObject.SetActive(isUnlocked);
			if (_isUnlocked)
			{
				_index.text = PositionIndex.ToString();
				_missionStars.Init(MissionStar);
				// The last-mission icon gets a different position and scale in the open and locked
				// states; Unlock applies the open values again.
				_lastMissionIcon.transform.localPosition = new Vector3(-0.75f, 0.23f, -0.6f);
				_lastMissionIcon.scale = Vector3.one*0.9f;
			}
			else
			{
				_lastMissionIcon.transform.localPosition = new Vector3(-0.64f, 0.19f, -2.3f);
				_lastMissionIcon.scale = Vector3.one*0.75f;
			}
			_lastMissionIcon.gameObject.SetActive(_lastMission && rewardAvailable);
			CalculateRange();

			_uiItem.OnDown += OnPointerDown;
			_uiItem.OnRelease += OnPointerUp;
		}

		/// <summary>
		/// Taps on a locked marker are ignored, except on the last mission while a reward is
		/// available.
		/// </summary>
		public void OnPointerDown()
		{
			if (!IsTouchable())
			{
				return;
			}
			_isPressed = true;
			_pointerDownPos = Input.mousePosition;
		}

		public void OnPointerUp()
		{
			if (!_isPressed)
			{
				return;
			}
			if ((OnSelect != null))
			{
				OnSelect(this);
			}

			// A locked last mission can only get here when a reward is available, so it opens the
			// reward popup; every other marker opens the start-mission popup.
			if (!(_lastMission && !_isUnlocked))
			{
				ViewManager.AddView("StartMissionPopup", new Gui.Views.Popup.PopupVO.StartMissionVO
				{
					MissionId = MissionId,
					EnergyCost = EnergyCost
				});
			}
			else
			{
				OpenIslandRewardPopupSignal.Dispatch();
			}

		    CancelPress();
		}

		/// <summary>
		/// With animation, the marker is always treated as the last opened one, so the pulse and
		/// empty stars are shown.
		/// </summary>
		public void Unlock(bool lastOpen, bool withAnimation)
		{
			_isUnlocked = true;
			if (withAnimation)
			{
				_unlockAnimation.gameObject.SetActive(true);
				UnlockProcess(true);
			}
			else
			{
				UnlockProcess(lastOpen);
			}
			_lastMissionIcon.transform.localPosition = new Vector3(-0.75f, 0.23f, -0.6f);
			_lastMissionIcon.scale = Vector3.one*0.9f;
		}

		public void SetEnabled(bool flag)
		{
			_uiItem.enabled = flag;
		}

		public void Deactivate()
		{
			_index.text = string.Empty;
			_openState.gameObject.SetActive(false);
			_lastOpenAnimation.gameObject.SetActive(false);
			_unlockAnimation.gameObject.SetActive(false);
			_missionStars.gameObject.SetActive(false);
		}

		protected override void Awake()
		{
			base.Awake();
			_index.text = string.Empty;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			_uiItem.OnDown -= OnPointerDown;
			_uiItem.OnRelease -= OnPointerUp;
		}

		private bool IsTouchable()
		{
			if (_isUnlocked)
			{
				return true;
			}
			return _lastMission && _rewardAvailable;
		}

		private void UnlockProcess(bool lastOpen)
		{
			_lockState.SetActive(false);
			_openState.SetActive(true);
			
			_lastOpenAnimation.SetActive(lastOpen);
			if (lastOpen)
			{
				_missionStars.gameObject.SetActive(true);
				// A freshly opened mission has no stars yet.
				_missionStars.Init(MissionStar.None);
			}
			_index.text = PositionIndex.ToString();
			CalculateRange();
		}

		private void CancelPress()
		{
			_isPressed = false;
		}

		private void OnDisable()
		{
			_unlockAnimation.gameObject.SetActive(false);
		}

		private void CalculateRange()
		{
			const float _shiftRangeInCm = 0.7f;
			// 0.7 cm is converted to inches and then to pixels. Example: at 326 dpi this gives
			// 0.2756 × 326 ≈ 90 px; if the DPI is unknown, 96 is assumed, giving about 26 px.
			_clickShiftRange = (_shiftRangeInCm / 2.54f) * (Screen.dpi > 0 ? Screen.dpi : 96);
		}

		private void Update()
		{
			if (!_isPressed)
			{
				return;
			}
			// Moving past the range turns the press into a drag, such as a camera pan, so the
			// release no longer selects the marker.
			var shift = Vector2.Distance(_pointerDownPos, Input.mousePosition);
			if (shift > _clickShiftRange)
			{
				CancelPress();
			}
		}
	}
}
