/*
 * Map-screen button that slides the clan chat panel in from the right, with the same lazy creation
 * and tween flow as BattleChatButton. Here the dependencies are injected as properties, and an
 * optional map camera controller is locked while the chat is open. Closing unlocks the camera at
 * once, before the slide-out starts. A clan disband, or a kick signalled with true, closes the
 * panel but leaves the button visible.
 */
using UnityEngine;
using Minonix.Client;
using Minonix.Client.Core;
using Minonix.Client.Common;
using Core.Services.Chat;
using Minonix.Client.Gui.Services;
using static Minonix.Client.Gui.Views.Screens.Clans.ClansSingnals;
using Minonix.Client.Map;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Gui.Views.Screens.Chat;
using JetBrains.Annotations;
using strange.extensions.injector.api;
using DG.Tweening;
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views
{
	public class ChatButton : View
	{
		[SerializeField] private OrthoCameraController _mapCameraController;

		[SerializeField, UsedImplicitly]
		private tk2dUIItem _uiItem;

		[SerializeField, UsedImplicitly]
		private Transform _content;

		[SerializeField, UsedImplicitly]
		private Transform _leftSideTransform;

		[SerializeField, UsedImplicitly]
		private Transform _rightSideTransform;

		/// <summary>
		/// Injected by the framework; Start, OnDestroy and OnEnable use these members without null
		/// checks.
		/// </summary>
		[Inject, UsedImplicitly]
		public IApp App { get; set; }

		[Inject, UsedImplicitly]
		public global::Core.Services.Chat.ChatSignals.OpenChatSignal OpenChatPopupSignal { get; private set; }

		[Inject, UsedImplicitly]
		public OnDisbandClanSignal OnDisbandClanSignal { get; private set; }

		[Inject, UsedImplicitly]
		public OnKickClanMemberSignal OnKickClanMemberSignal { get; private set; }

		[Inject, UsedImplicitly]
		public SendStatisticEventSignal SendStatisticEventSignal { get; private set; }

		private ChatView _chatViewPrefab;
		private ChatView _chatView;
		
		protected override void Awake()
		{
			base.Awake();

			_chatViewPrefab = HeroesAssetManager.Instance.GetAsset<ChatView>("DefaultResources/Prefabs/UI/Chat/ChatView.prefab");
		}

		protected override void Start()
		{
			base.Start();

			_uiItem.OnClick += OpenChat;
			OnDisbandClanSignal.AddListener(OnDisbandClan);
			OnKickClanMemberSignal.AddListener(OnKickMember);
			OpenChatPopupSignal.AddListener(OpenChat);

			// Starts the panel at the right anchor's x; unlike BattleChatButton, no y shift is
			// applied.
			_content.transform.position = new Vector3(_rightSideTransform.position.x, 
				_content.transform.position.y, _content.transform.position.z);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			
			_uiItem.OnClick -= OpenChat;
			OpenChatPopupSignal.RemoveListener(OpenChat);
			OnDisbandClanSignal.RemoveListener(OnDisbandClan);
			OnKickClanMemberSignal.RemoveListener(OnKickMember);

			if (_chatView != null)
			{
				_chatView.CloseBtn.OnClick -= CloseBtnOnOnClick;
				Destroy(_chatView);
			}
		}

		void OnEnable()
		{
			// The button shows only when the base tutorial is completed and clan info exists, and
			// this is checked again on every enable.
			_uiItem.gameObject.SetActive(App.UserInfo.BaseTutorialCompleted && App.ClanInfo != null);
		}

		void OpenChat()
		{
			// Removed while the panel is open so repeated clicks cannot restart the slide; the
			// close tween's completion adds it back.
			_uiItem.OnClick -= OpenChat;

			if (_chatView == null)
			{
				_chatView = Instantiate(_chatViewPrefab);
				_chatView.transform.SetParent(_content);
				_chatView.transform.position = Vector3.zero;
				_chatView.transform.localPosition = Vector3.zero;
				
				_chatView.CloseBtn.OnClick += CloseBtnOnOnClick;
				
				var layout = _content.GetComponent<tk2dUILayout>();
				layout.layoutItems.Add(new tk2dUILayoutItem
				{
					gameObj = _chatView.gameObject,
					layout = _chatView.GetComponent<tk2dUILayout>(),
					snapLeft = true,
					snapRight = true,
					snapBottom = true,
					snapTop = true
				});
			}

			_chatView.gameObject.SetActive(true);

			// The controller is optional; when assigned, its movement is locked here and unlocked
			// in CloseBtnOnOnClick.
			if (_mapCameraController != null)
			{
				_mapCameraController.IsLockedMove = true;
			}

			SendStatisticEventSignal.Dispatch(StatisticsEventType.ClanChatOpen, SendStatisticEventSignal.EmptyArgs);

			// Kills any running tween so the new slide starts from the panel's current position.
			Go.killAllTweensWithTarget(_content);
			
			Go.to(_content, 0.5f, new GoTweenConfig().position(new Vector3(_leftSideTransform.position.x, 
				_content.position.y, _content.position.z)).setEaseType(GoEaseType.BackIn));
		}

		private void CloseBtnOnOnClick()
		{
			if (_mapCameraController != null)
			{
				_mapCameraController.IsLockedMove = false;
			}

			Go.killAllTweensWithTarget(_content);

			Go.to(_content, 0.5f, new GoTweenConfig().position(new Vector3(_rightSideTransform.position.x, 
				_content.position.y, _content.position.z)).setEaseType(GoEaseType.BackOut)
				.onComplete(tween =>
				{
					if (_chatView != null)
					{
						_chatView.gameObject.SetActive(false);
					}
					// Restoring the click only after the slide-out finishes keeps the button
					// inactive during the animation.
					_uiItem.OnClick += OpenChat;
				}));
		}

		/// <summary>
		/// Only a true flag closes the chat; unlike BattleChatButton, the button itself stays
		/// visible.
		/// </summary>
		private void OnKickMember(bool b)
		{
			if (b)
			{
				CloseBtnOnOnClick();
			}
		}

		private void OnDisbandClan()
		{
			CloseBtnOnOnClick();
		}
	}
}
