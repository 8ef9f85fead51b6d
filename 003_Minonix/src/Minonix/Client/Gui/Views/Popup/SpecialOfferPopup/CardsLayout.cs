/*
 * Lays offer cards onto preset slot transforms. The slot set depends on whether the card count is
 * even or odd and on top or bottom placement. Cards come from a CardFactory, and Clear destroys
 * every card under this object.
 */
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.SpecialOfferPopup
{
	public class CardsLayout : MonoBehaviour
	{
		public CardsLayout()
		{
			this._cardFactory = new CardFactory();
		}

		/// <summary>
		/// Example: three items with topPosition true use _topOddCountPositions, and item i is
		/// parented to slot i. A skipped card leaves its slot empty rather than shifting later
		/// cards.
		/// </summary>
		public void Init(CardGameItem[] cardItems, bool topPosition)
		{
			bool isEven = cardItems.Length % 2 == 0;
			Transform[] positions;
			if (topPosition)
			{
				positions = ((!isEven) ? this._topOddCountPositions : this._topEvenCountPositions);
			}
			else
			{
				positions = ((!isEven) ? this._bottomOddCountPositions : this._bottomEvenCountPositions);
			}
			for (int i = 0; i < cardItems.Length; i++)
			{
				CardGameItem item = cardItems[i];
				// CreateCard can return null; such a card is skipped.
				BaseScrollViewItem scrollViewItem = this._cardFactory.CreateCard(item);
				if (scrollViewItem == null)
				{
					continue;
				}
				this.SetCardPosition(scrollViewItem.transform, positions[i]);
			}
		}

		/// <summary>
		/// Inactive children are included, so hidden cards are destroyed too.
		/// </summary>
		public void Clear()
		{
			BaseScrollViewItem[] componentsInChildren = base.GetComponentsInChildren<BaseScrollViewItem>(true);
			foreach (BaseScrollViewItem baseScrollViewItem in componentsInChildren)
			{
				global::UnityEngine.Object.Destroy(baseScrollViewItem.gameObject);
			}
		}

		/// <summary>
		/// Parenting without keeping world position, then zeroing the local position, centres the
		/// card on its slot.
		/// </summary>
		private void SetCardPosition(Transform cardTransform, Transform positionTransform)
		{
			if (cardTransform == null || positionTransform == null)
			{
				return;
			}
			cardTransform.SetParent(positionTransform, false);
			cardTransform.localPosition = Vector3.zero;
		}

		private readonly CardFactory _cardFactory;

		[SerializeField]
		[UsedImplicitly]
		private Transform _topPosition;

		[SerializeField]
		[UsedImplicitly]
		private Transform _bottomPosition;

		[SerializeField]
		[UsedImplicitly]
		private Transform _cardsContainer;

		[Header("Top Positions")]
		[SerializeField]
		[UsedImplicitly]
		private Transform[] _topEvenCountPositions;

		[SerializeField]
		[UsedImplicitly]
		private Transform[] _topOddCountPositions;

		[Header("Bottom Positions")]
		[SerializeField]
		[UsedImplicitly]
		private Transform[] _bottomEvenCountPositions;

		[SerializeField]
		[UsedImplicitly]
		private Transform[] _bottomOddCountPositions;
	}
}
