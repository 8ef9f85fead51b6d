/*
 * Queries statistics for a character, recommended clans, clan search, clan info and clan members.
 * Results come through success callbacks as protocol types, and failures arrive as a string.
 * Initialize takes the base Uri.
 */
using System;
using System.Collections.Generic;
using Com.Client.Common;
using Minonix.Client.Core.Domain;
using Motor.Protocol.Messages;
using Motor.Protocol.Statistics;
using Motor.Shared;

namespace Minonix.Client.Network
{
	public interface IServerStatistics
	{
		/// <summary>
		/// Takes a System.Uri rather than a string, so callers must build a valid Uri first.
		/// </summary>
		void Initialize(Uri url);
		void GetCharacterInfo(ObjectId characterId, Action<CharacterInfo> succeed, Action<string> failed);
		void GetRecommendedClans(ObjectId characterId, Action<List<ClanInfo>> succeed, Action<string> failed);
		void FindClans(string query, Action<List<ClanInfo>> succeed, Action<string> failed);
		void GetClanInfo(ObjectId clanId, Action<ClanInfo> succeed, Action<string> failed);
		void GetClanMembers(ObjectId clanId, Action<List<ClanMemberInfo>> succeed, Action<string> failed);
	}
}
