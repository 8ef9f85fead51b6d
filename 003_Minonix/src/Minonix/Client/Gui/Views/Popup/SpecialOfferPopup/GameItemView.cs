/*
 * Base for offer item views: Init stores the item as Model, and subclasses call base.Init before
 * rendering it.
 */
using Motor.Protocol.Messages;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.SpecialOfferPopup
{
	public abstract class GameItemView<T> : MonoBehaviour where T : GameItem
	{
		protected GameItemView()
		{
		}

		public T Model { get; private set; }

		public virtual void Init(T itemModel)
		{
			this.Model = itemModel;
		}
	}
}
