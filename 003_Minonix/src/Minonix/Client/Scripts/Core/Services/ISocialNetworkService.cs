/*
 * Social service contract holding gift recipients. It maps Fb ids to character ids, looks up names
 * by id, and fetches FacebookUser lists for ids of any type T.
 */
namespace Minonix.Client.Scripts.Core.Services
{
	using System;
	using System.Collections.Generic;
	using Motor.Protocol.Statistics;
	using Motor.Shared;

	public interface ISocialNetworkService
	{
		#region Properties

		List<ObjectId> GiftRecipients { get; set; }

		#endregion

		void UpdateHeroesFbFriendsOnTodayReceipents();

		void SetGiftableFriends(List<ObjectId> idsList);

		List<ObjectId> GetCharactersIdsByFbIds(List<string> idsList);

		string GetNameById(ObjectId id);

		void GetFacebookUsers<T>(List<T> ids, string type, Action<List<FacebookUser>> onCompleteAction);
	}
}
