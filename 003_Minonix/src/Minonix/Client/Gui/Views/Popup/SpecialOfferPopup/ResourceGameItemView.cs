/*
 * Shows a resource item's total, the amount plus the bonus, so an amount of 100 with a bonus of 20
 * displays 120.
 */
using Motor.Protocol.Messages;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.SpecialOfferPopup
{
	public class ResourceGameItemView : GameItemView<ResourceGameItem>
	{
		public ResourceGameItemView()
		{
		}

		public override void Init(ResourceGameItem itemModel)
		{
			base.Init(itemModel);
			this._amountText.text = (itemModel.Amount + itemModel.Bonus).ToString();
		}

		[SerializeField]
		private Text _amountText;
	}
}
