/*
 * Sends deck and champion-slot requests through the client passed to the base: saving a slot's
 * deck, switching the selected champion and buying a new slot. Each response is turned into a
 * caller callback, either the whole message or a single field.
 */
using Motor.Client.Network;
using Motor.Protocol.Messages;
using System;

namespace Minonix.Client.Network.Proxy
{
	public sealed class DeckProxy : NetworkProxy, IDeckProxy, IDisposable
	{
		public DeckProxy(MotorClient client) : base(client)
		{
		}

		public void Update(UserChampionSlot userChampionSlot, Action<UpdateDeckSuccess> succeed, Action<UpdateDeckFail> failed)
		{
			// A missing ChampionId is only logged. The request still goes out, with ChampionId set
			// to 0 by the ?? 0 below.
			if (userChampionSlot.ChampionId == null)
			{
				UnityEngine.Debug.LogError("userChampionSlot.ChampionId is null ");
			}

			UpdateDeck deckMessage = new UpdateDeck()
			{
				ChampionId = userChampionSlot.ChampionId ?? 0,
				Units = userChampionSlot.Deck.Units,
				Spells = userChampionSlot.Deck.Spells
			};

			Client.SendMessage<UpdateDeckSuccess, UpdateDeckFail>(deckMessage, (sender, message) => succeed(message), (sender, message) => failed(message));
		}

		/// <summary>
		/// oldChampionId stays nullable in the message, so null is sent as is rather than being
		/// replaced.
		/// </summary>
		public void SelectChampion(int newChampionId, int? oldChampionId, Action succeed, Action<SelectChampionFail.FailedReason> failed)
		{
			var selectChampion = new SelectChampion
			{
				NewChampionId = newChampionId,
				OldChampionId = oldChampionId
			};

			Client.SendMessage<SelectChampionSuccess, SelectChampionFail>(selectChampion, (sender, message) => succeed(), (sender, message) => failed(message.Reason));
		}

		/// <summary>
		/// succeed receives only the Slot from the success response.
		/// </summary>
		public void BuyChampionSlot(Action<UserChampionSlot> succeed, Action<BuyChampionSlotFail.FailedReason> failed)
		{
			BuyChampionSlot buyChampionSlot = new BuyChampionSlot();

			Client.SendMessage<BuyChampionSlotSuccess, BuyChampionSlotFail>(buyChampionSlot, (sender, message) => succeed(message.Slot), (sender, message) => failed(message.Reason));
		}
	}
}
