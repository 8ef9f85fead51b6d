/*
 * Battle-screen button that slides the clan chat panel in from the right. Awake loads the chat
 * prefab, Start resolves signals from the GUI context binder, and the chat instance is created on
 * the first open and reused after that. Opening removes the click handler and tweens the content
 * to the left anchor. Closing tweens it back and re-adds the click handler only when that tween
 * completes. A clan disband, or a kick signalled with true, hides the button and closes the panel.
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
	public class BattleChatButton : View
	{
		[SerializeField, UsedImplicitly]
		private tk2dUIItem _uiItem;

		[SerializeField, UsedImplicitly]
		private Transform _content;

		[SerializeField, UsedImplicitly]
		private Transform _stdLeftSideTransform;
		[SerializeField, UsedImplicitly]
		private Transform _stdRightSideTransform;

		public global::Core.Services.Chat.ChatSignals.OpenChatSignal OpenChatPopupSignal
		{
			get;
			private set;
		}
		public OnDisbandClanSignal OnDisbandClanSignal
		{
			get;
			private set;
		}
		public OnKickClanMemberSignal OnKickClanMemberSignal
		{
			get;
			private set;
		}
		public SendStatisticEventSignal SendStatisticEventSignal
		{
			get;
			private set;
		}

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
			// The signals are fetched from the binder here rather than injected, so the signal
			// properties stay null until Start has run.
			var injectionBinder = GuiBootstrap.Instance.GuiContext.injectionBinder;
			OpenChatPopupSignal = injectionBinder.GetInstance<global::Core.Services.Chat.ChatSignals.OpenChatSignal>();
			OnDisbandClanSignal = injectionBinder.GetInstance<OnDisbandClanSignal>();
			OnKickClanMemberSignal = injectionBinder.GetInstance<OnKickClanMemberSignal>();
			SendStatisticEventSignal = injectionBinder.GetInstance<SendStatisticEventSignal>();
			
			_uiItem.OnClick += OpenChat;
			OpenChatPopupSignal.AddListener(OpenChat);
			OnDisbandClanSignal.AddListener(OnDisbandClan);
			OnKickClanMemberSignal.AddListener(OnKickMember);

			if (_chatView != null)
			{
				_chatView.CloseBtn.OnClick += CloseBtnOnOnClick;
			}
			
			// Places the panel at the right anchor's x and adds the app's battle shift to y,
			// keeping z unchanged.
			_content.transform.position = new Vector3(_stdRightSideTransform.position.x, 
				_content.transform.position.y + App.Instance.BattleShift.y, _content.transform.position.z);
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
			_uiItem.gameObject.SetActive(App.Instance.UserInfo.BaseTutorialCompleted && App.Instance.ClanInfo != null);
		}

		void OpenChat()
		{
			// Dropping the click handler while the panel is open means repeated clicks cannot
			// restart the slide; CloseBtnOnOnClick adds it back.
			_uiItem.OnClick -= OpenChat;

			if (_chatView == null)
			{
				_chatView = Instantiate(_chatViewPrefab);
				_chatView.transform.SetParent(_content);
				_chatView.transform.position = Vector3.zero;
				_chatView.transform.localPosition = Vector3.zero;
				
				_chatView.CloseBtn.OnClick += CloseBtnOnOnClick;
				
				var layout = _content.GetComponent<tk2dUILayout>();
				// Registers the chat view with the content's layout, snapped to all four edges, so
				// it resizes along with the container.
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

			SendStatisticEventSignal.Dispatch(StatisticsEventType.ClanChatOpen, SendStatisticEventSignal.EmptyArgs);

			// Kills any running tween on the content so the open slide starts from the current
			// position instead of competing with a close slide.
			Go.killAllTweensWithTarget(_content);
			
			Go.to(_content, 0.5f, new GoTweenConfig().position(new Vector3(_stdLeftSideTransform.position.x, 
				_content.position.y, _content.position.z)).setEaseType(GoEaseType.BackIn));
		}

		private void CloseBtnOnOnClick()
		{
			Go.killAllTweensWithTarget(_content);

			Go.to(_content, 0.5f, new GoTweenConfig().position(new Vector3(_stdRightSideTransform.position.x, 
				_content.position.y, _content.position.z)).setEaseType(GoEaseType.BackOut)
				.onComplete(tween =>
				{
					if (_chatView != null)
					{
						_chatView.gameObject.SetActive(false);
					}
					// The click is restored only after the slide-out ends, which pairs it with the
					// removal in OpenChat.
					_uiItem.OnClick += OpenChat;
				}));
		}

		/// <summary>
		/// Only a true flag hides the button and closes the chat; false does nothing.
		/// </summary>
		private void OnKickMember(bool b)
		{
			if (b)
			{
				_uiItem.gameObject.SetActive(false);
				CloseBtnOnOnClick();
			}
		}

		private void OnDisbandClan()
		{
			_uiItem.gameObject.SetActive(false);
			CloseBtnOnOnClick();
		}
	}
}
