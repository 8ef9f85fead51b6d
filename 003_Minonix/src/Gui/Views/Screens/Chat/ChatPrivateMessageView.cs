/*
 * Shows one private chat message as a pooled scroll-list item, and lists those items with a prefab
 * loaded from the asset manager. Initialize picks one of two layouts by whether the local user
 * sent the message, and keeps the sender id so a click can start a reply. A press on the answer
 * button is passed on as the item's click.
 */
using Minonix.Client.Common;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Minonix.Client.Utils;
using Gui.Views.Screens.Chat.Domain;
using JetBrains.Annotations;
using Motor.Shared;
using UnityEngine;
using UnityEngine.UI;

namespace Gui.Views.Screens.Chat
{
	public class ChatPrivateMessageView : BaseScrollViewPoolItem<ChatMessage> {
		private const int UserIndex = 0;
		private const int DialogOpponentIndex = 1;

		[SerializeField][UsedImplicitly] private Text[] _name;
		[SerializeField][UsedImplicitly] private Text[] _message;
		[SerializeField][UsedImplicitly] private GameObject[] _dialogTypes;
		[SerializeField] private tk2dUIItem _answerBtn;

		public ObjectId SenderId { get; set; }

		public override void Initialize(ChatMessage model) {
			SenderId = model.SenderId;

			// Index 0 is the user's layout and index 1 is the opponent's, so _name, _message and
			// _dialogTypes must line up and hold at least two entries.
			var current = model.IsUser ? UserIndex : DialogOpponentIndex;
			for (var i = 0; i < _dialogTypes.Length; i++) {
				_dialogTypes[i].SetActive(i == current);
			}

			_name[current].text = model.Name;
			_message[current].text = StringExt.SplitOn(model.Body, 50);
		}

		private void Start() {
			_answerBtn.OnClick += OnAnswerClick;
		}

		private void OnDestroy() {
			_answerBtn.OnClick -= OnAnswerClick;
		}

		/// <summary>
		/// Passes the press to the base class's OnClick, which raises the item click that
		/// PrivateChatView listens for.
		/// </summary>
		private void OnAnswerClick() {
			OnClick();
		}
	}

	public class ChatPrivateMessagesList : BaseScrollViewWithPool<ChatPrivateMessageView, ChatMessage> {

		protected override void Awake() {
			base.Awake();
			// The prefab is assigned after base.Awake.
			ItemPrefab = HeroesAssetManager.Instance.GetAsset<ChatPrivateMessageView>(
				"DefaultResources/Prefabs/UI/Chat/ChatPrivateMessageView.prefab");
		}
	}
}
