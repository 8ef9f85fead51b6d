/*
 * Builds statistics-service URLs for character and clan lookups and passes them to RestClient.
 * RestClient fetches each one asynchronously and reports either a deserialized result or an error
 * message through the given callbacks. Initialize must run before any request, because each URL
 * starts with the stored base address.
 */
using System;
using System.Collections.Generic;
using Minonix.Network;
using Motor.Protocol.Statistics;
using Motor.Shared;
using UnityEngine;
using CharacterInfo = Motor.Protocol.Statistics.CharacterInfo;

namespace Minonix.Client.Network
{
	public sealed class ServerStatistics: IServerStatistics
	{
		private Uri _url;

		public ServerStatistics()
		{
			
		}

		public void Initialize(Uri url)
		{
			_url = url;
		}

		public void GetCharacterInfo(ObjectId characterId, Action<CharacterInfo> succeed, Action<string> failed)
		{
			// The base address is joined to the path with no separator, so it must end with a
			// slash. For example, a base ending in "stats/" gives "stats/character/" followed by
			// the id.
			RestClient.GetRequestAsync(_url + "character/" + characterId, succeed, failed);
		}

		public void GetRecommendedClans(ObjectId characterId, Action<List<ClanInfo>> succeed, Action<string> failed)
		{
			RestClient.GetRequestAsync(string.Format("{0}clan/recommended/{1}", _url, characterId), succeed, failed);
		}

		public void FindClans(string query, Action<List<ClanInfo>> succeed, Action<string> failed)
		{
			// The query is user text placed into the path, so characters such as spaces or slashes
			// are encoded and cannot change the route.
			query = WWW.EscapeURL(query);
			RestClient.GetRequestAsync(string.Format("{0}clan/{1}", _url, query), succeed, failed);
		}

		public void GetClanInfo(ObjectId clanId, Action<ClanInfo> succeed, Action<string> failed)
		{
			RestClient.GetRequestAsync(string.Format("{0}clan/{1}", _url, clanId), succeed, failed);
		}

		public void GetClanMembers(ObjectId clanId, Action<List<ClanMemberInfo>> succeed, Action<string> failed)
		{
			RestClient.GetRequestAsync(string.Format("{0}clan/members/{1}", _url, clanId), succeed, failed);
		}
	}
}
