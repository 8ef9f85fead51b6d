/*
 * Disposable proxy for setting a character name, using a promo code and marking messages read.
 * Success callbacks take no argument and failure callbacks get a string.
 */
namespace Minonix.Client.Network.Proxy
{
	#region Imports
	using System;
	using Motor.Protocol.Messages;
	using System.Collections.Generic;
	using Motor.Shared;

	#endregion

	public interface IUserProxy : IDisposable
	{
		void SetCharacterName(string characterName, Action onSuccess, Action<string> onFail);

		void UsePromoCode(string promoCode, Action onSuccess, Action<string> onFail);

		void ReadMessage(List<ObjectId> messsageIds, Action onSuccess, Action<string> onFail);
	}
}
