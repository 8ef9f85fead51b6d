/*
 * Finds the best charged card the current player can use and builds a hint pointing at that card's
 * charge sphere, or returns null when there is none.
 */
using System.Linq;
using Minonix.Client.Battle;
using Minonix.Client.Hints.Finger;
using Minonix.Client.Hints.Views;
using UnityEngine;

namespace Minonix.Client.Hints.Handlers
{
	public class ChargedCardHandler : IHandler<ChargedCardParams, UseCardHintView>
	{
		private readonly BattleGame _battleGame;
		private readonly IFingerController _finger;
		
		public ChargedCardHandler(BattleGame battleGame, IFingerController finger)
		{
			_battleGame = battleGame;
			_finger = finger;
		}

		public UseCardHintView Handle(ChargedCardParams parameters)
		{
			var player = _battleGame.CurrentPlayer;

			// Descending order puts charged cards first and null cards last, so the loop can stop
			// at the first null or uncharged card.
			var sortedCards = player.HandCards.OrderByDescending(card => card, new CardComparer());

			BaseCard usableCard = null;

			foreach (var card in sortedCards)
			{
				if (card == null || !card.IsCharged)
				{
					break;
				}

				if (_battleGame.CardManager.CanUseCard(card))
				{
					usableCard = card;
					break;
				}
			}

			if (usableCard != null)
			{
				var index = System.Array.IndexOf(player.HandCards, usableCard);
				var pos = player.ChargeSpherePanel.GetSpherePos(index);
				// The sphere position keeps x and y but takes its depth from the panel's
				// transform.
				pos.z = player.ChargeSpherePanel.transform.position.z;
				var view = new UseCardHintView(_finger, usableCard, pos);
				return view;
			}

			return null;
		}
	}

	/// <summary>
	/// The charged-card hint needs nothing beyond the current battle, so it carries no data.
	/// </summary>
	public struct ChargedCardParams
	{
	}
}
