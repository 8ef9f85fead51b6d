/*
 * Scroll list of pooled chat message views; after the base setup, it loads the message item prefab
 * from the asset manager and uses it as the item template.
 */
using Minonix.Client.Common;
using Gui.Views.Screens.Chat.Domain;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;

namespace Gui.Views.Screens.Chat
{
	public sealed class ChatMessagesList : BaseScrollViewWithPool<ChatMessageView, ChatMessage>
	{
		#region Methods

		protected override void Awake()
		{
			base.Awake();

		    ItemPrefab = HeroesAssetManager.Instance.GetAsset<ChatMessageView>("DefaultResources/Prefabs/UI/Chat/ChatMessageView.prefab");
		}

		#endregion
	}
}
