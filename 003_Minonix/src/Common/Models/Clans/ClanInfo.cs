/*
 * Holds a clan's artifact requests and the votes cast on them, and answers per-day voting
 * questions against a cap fixed at construction. AlreadyVoted checks whether the vote stored for a
 * request falls on the same calendar date as the given time. VoteAvailable uses that same check
 * and then compares GetVotesCount's same-day total with the cap.
 */
using System.Collections.Generic;
using System.Linq;
using Motor.Protocol.Messages;
using Motor.Shared;

namespace Common.Models.Clans
{
	public sealed class ClanInfo
	{
		private readonly int _maxVotes;

		public ClanInfo(int maxVotes)
		{
			_maxVotes = maxVotes;
			ArtifactRequests = new List<ArtifactRequestInfo>();
			ArtifactVotes = new List<ArtifactVoteInfo>();
		}

		public ObjectId Id { get; set; }

		public System.DateTime LastArtifactRequestTime { get; set; }

		public List<ArtifactVoteInfo> ArtifactVotes { get; set; }

		public List<ArtifactRequestInfo> ArtifactRequests { get; set; }

		/// <summary>
		/// Only the first vote matching the request is inspected. A same-day match blocks voting;
		/// otherwise today's count must stay below the cap. For example, with a cap of 3, two votes
		/// today give true and three give false.
		/// </summary>
		public bool VoteAvailable(ObjectId requestId, System.DateTime currentTime)
		{
			ArtifactVoteInfo voteInfo = ArtifactVotes.FirstOrDefault(v => v.RequestId == requestId);
			if (voteInfo != null)
			{
				if (voteInfo.Timestamp.Date == currentTime.Date)
					return false;
			}

			return GetVotesCount(currentTime) < _maxVotes;
		}

		public bool AlreadyVoted(ObjectId requestId, System.DateTime currentTime)
		{
			ArtifactVoteInfo voteInfo = ArtifactVotes.FirstOrDefault(v => v.RequestId == requestId);
			if (voteInfo != null)
			{
				if (voteInfo.Timestamp.Date == currentTime.Date)
					return true;
			}

			return false;
		}

		public int GetVotesCount(System.DateTime currentTime)
		{
			int count = ArtifactVotes.Count(v => v.Timestamp.Date == currentTime.Date);
			return count;
		}
	}
}
