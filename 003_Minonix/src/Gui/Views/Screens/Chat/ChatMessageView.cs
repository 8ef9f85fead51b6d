/*
 * Pooled scroll-list item that renders one chat message: the sender name, the body text and a clan
 * badge. Messages from the player get their own name color and a ribbon, and clicks on them are
 * not passed on.
 */
using Minonix.Client.Gui.Views.ClanBadges;
using Gui.Views.Screens.Chat.Domain;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Minonix.Client.Core;
using Minonix.Client.Utils;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Gui.Views.Screens.Chat
{
	public sealed class ChatMessageView : BaseScrollViewPoolItem<ChatMessage>
	{
        #region Fields

        public ChatMessage ChatMessage { get; set; }

        /// <summary>
        /// World position of the details anchor transform.
        /// </summary>
        public Vector3 DetailsPoint { get { return _detailsTransform.position; } }

#pragma warning disable 0649

        [SerializeField, UsedImplicitly]
        private tk2dUIItem _uiItem;

        [SerializeField, UsedImplicitly]
        private Text _name;

        [SerializeField, UsedImplicitly]
		private Text _message;

	    [SerializeField, UsedImplicitly]
        private Color _playerNameColor;

	    [SerializeField, UsedImplicitly]
        private Color _usersNameColor;

	    [SerializeField, UsedImplicitly]
        private Color _systemMessageColor;

        [SerializeField, UsedImplicitly]
        private Color _specialMessageColor;

        [SerializeField, UsedImplicitly]
        private Color _standartMessageColor;

        [SerializeField, UsedImplicitly]
        private BadgeView _badgeView;

	    [SerializeField, UsedImplicitly]
        private GameObject _ribbonForPlayerMessage;

        [SerializeField, UsedImplicitly]
        private Transform _detailsTransform;
#pragma warning restore 0649

        private bool _isUser;

	    #endregion

	    #region Methods

		public override void Initialize(ChatMessage model)
		{
		    ChatMessage = model;
		    // Cached so OnClick can tell the player's own messages apart without reading the model
		    // again.
		    _isUser = model.IsUser;

		    // The badge comes from the local player's own clan logo, not from the message; when
		    // there is no logo, the badge object is hidden.
		    Badge badge = App.Instance.ClanModel.MyClanInfo.Logo != null ? App.Instance.ClanModel.MyClanInfo.Logo.GetBadge() : null;

		    if (badge != null)
		    {
                _badgeView.gameObject.SetActive(true);
                _badgeView.Init(badge);
            }
            else
		    {
                _badgeView.gameObject.SetActive(false);
            }

		    _name.text = model.Name;

		    if (_isUser)
		    {
		        _name.color = _playerNameColor;
		        _ribbonForPlayerMessage.SetActive(true);
		    }
		    else
		    {
		        _name.color = _usersNameColor;
                _ribbonForPlayerMessage.SetActive(false);
		    }

		    _message.color = _standartMessageColor;

		    _message.text = model.Body.SplitOn(50);
		}

		protected override void OnClick()
		{
		    // Clicks on the player's own messages are swallowed; only messages from other senders
		    // reach the base click handling.
		    if (!_isUser)
		    {
		        base.OnClick();
		    }
		}

	    #endregion
    }
}
