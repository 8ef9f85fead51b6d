/*
 * Wraps each clan operation as one request message sent through the client passed to the
 * NetworkProxy base: creating, editing, joining, leaving and disbanding a clan, managing members
 * and join requests, asking for and voting on artifacts, running clan bosses and changing the
 * logo. Every method fills a request from its arguments and calls Client.SendMessage with the
 * expected success and fail response types. The lambdas then adapt the response to the caller's
 * callbacks, passing the whole message, a single field such as Reason or Reward, or nothing. The
 * proxy holds no fields of its own, so its methods do not depend on one another.
 */
using Core.Services.Domain;
using Motor.Client.Network;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;
using System;
using System.Collections.Generic;
using Minonix.Utils.Logger;
using Minonix.Core.Logger;

namespace Minonix.Client.Network.Proxy
{
	public class ClanProxy : NetworkProxy, IClanProxy, IDisposable
	{
		/// <summary>
		/// Hands the client straight to the base; the proxy adds no setup of its own.
		/// </summary>
		public ClanProxy(MotorClient client) : base(client)
		{
		}

		/// <summary>
		/// All five settings fields are copied into the request. succeed and failed are invoked
		/// directly rather than with ?.Invoke, so both must be non-null or the matching response
		/// throws NullReferenceException.
		/// </summary>
		public void CreateClan(ClanSettings clanSettings, Action<CreateClanSuccess> succeed, Action<CreateClanFail> failed)
		{
			CreateClan createClanMessage = new CreateClan
			{
				Title = clanSettings.Title,
				Description = clanSettings.Description,
				Logo = clanSettings.Logo,
				EntryType = clanSettings.EntryType,
				MinEntryLevel = clanSettings.MinEntryLevel
			};

			Client.SendMessage<CreateClanSuccess, CreateClanFail>(createClanMessage, (sender, message) => succeed(message), (sender, message) => failed(message));
		}

		/// <summary>
		/// Only Description, EntryType and MinEntryLevel are sent. Title and Logo in clanSettings
		/// are ignored here; the logo changes only through ChangeClanLogo.
		/// </summary>
		public void UpdateClan(ClanSettings clanSettings, Action<UpdateClanSuccess> succeed, Action<UpdateClanFail> failed)
		{
			UpdateClan updateClanMessage = new UpdateClan
			{
				Description = clanSettings.Description,
				EntryType = clanSettings.EntryType,
				MinEntryLevel = clanSettings.MinEntryLevel
			};

			Client.SendMessage<UpdateClanSuccess, UpdateClanFail>(updateClanMessage, (sender, message) => succeed(message), (sender, message) => failed(message));
		}

		/// <summary>
		/// A failure is not reported to the caller: its Reason is only written to the clans log.
		/// succeed may be null because it is called through ?.Invoke.
		/// </summary>
		public void LeaveClan(Action succeed)
		{
			LeaveClan leaveClanMessage = new LeaveClan();

			Client.SendMessage<LeaveClanSuccess, LeaveClanFail>(leaveClanMessage, (sender, message) => { succeed?.Invoke(); }, (sender, message) =>
			{
				LogService.Error(this, LogType.Clans, message.Reason.ToString());
			});
		}

		/// <summary>
		/// Follows the LeaveClan pattern: succeed may be null, and a failure only reaches the clans
		/// log.
		/// </summary>
		public void KickClanMember(ObjectId characterId, Action succeed)
		{
			KickClanMember kickClanMember = new KickClanMember
			{
				CharacterId = characterId
			};

			Client.SendMessage<KickClanMemberSuccess, KickClanMemberFail>(kickClanMember, (sender, message) => { succeed?.Invoke(); }, (sender, message) =>
			{
				LogService.Error(this, LogType.Clans, message.Reason.ToString());
			});
		}

		/// <summary>
		/// Sends the whole ClanRights value for the member. As in LeaveClan, a failure is only
		/// logged.
		/// </summary>
		public void PromoteClanMember(ObjectId characterId, ClanRights clanRights, Action succeed)
		{
			PromoteClanMember promoteClanMember = new PromoteClanMember
			{
				CharacterId = characterId,
				Rights = clanRights
			};

			Client.SendMessage<PromoteClanMemberSuccess, PromoteClanMemberFail>(promoteClanMember, (sender, message) => { succeed?.Invoke(); }, (sender, message) =>
			{
				LogService.Error(this, LogType.Clans, message.Reason.ToString());
			});
		}

		/// <summary>
		/// Unlike LeaveClan, failure is also reported: fail runs first, then the reason is logged.
		/// Both callbacks may be null.
		/// </summary>
		public void JoinClan(ObjectId clanId, Action succeed, Action fail)
		{
			JoinClan joinClan = new JoinClan
			{
				ClanId = clanId
			};

			Client.SendMessage<JoinClanSuccess, JoinClanFail>(joinClan, (sender, message) => { succeed?.Invoke(); }, (sender, message) =>
			{
				fail?.Invoke();
				LogService.Error(this, LogType.Clans, message.Reason.ToString());
			});
		}

		/// <summary>
		/// Passes both raw response messages through. Both callbacks must be non-null.
		/// </summary>
		public void DisbandClan(Action<DisbandClanSuccess> succeed, Action<DisbandClanFail> failed)
		{
			DisbandClan disbandClan = new DisbandClan();

			Client.SendMessage<DisbandClanSuccess, DisbandClanFail>(disbandClan, (sender, message) => succeed(message), (sender, message) => failed(message));
		}

		/// <summary>
		/// requestId is the ObjectId of a pending join request, not of a character or clan. On
		/// failure onFail receives the Reason before it is logged. Both callbacks are invoked
		/// directly and must be non-null.
		/// </summary>
		public void AcceptJoinClan(ObjectId requestId, Action onSucceed, Action<AcceptJoinClanFail.FailedReason> onFail)
		{
			var acceptJoinClan = new AcceptJoinClan
			{
				RequestId = requestId
			};

			Client.SendMessage<AcceptJoinClanSuccess, AcceptJoinClanFail>(acceptJoinClan, (sender, message) => onSucceed(), (sender, message) =>
			{
				onFail(message.Reason);
				LogService.Error(this, LogType.Clans, message.Reason.ToString());
			});
		}

		/// <summary>
		/// Mirrors AcceptJoinClan, with its own message and reason type.
		/// </summary>
		public void RejectJoinClan(ObjectId requestId, Action onSucceed, Action<RejectJoinClanFail.FailedReason> onFail)
		{
			var rejectJoinClan = new RejectJoinClan
			{
				RequestId = requestId
			};

			Client.SendMessage<RejectJoinClanSuccess, RejectJoinClanFail>(rejectJoinClan, (sender, message) => onSucceed(), (sender, message) =>
			{
				onFail(message.Reason);
				LogService.Error(this, LogType.Clans, message.Reason.ToString());
			});
		}

		public void GetMyClanInfo(Action<GetMyClanInfoSuccess> success, Action<GetMyClanInfoFail> fail)
		{
			var getMyClanInfo = new GetMyClanInfo();

			Client.SendMessage<GetMyClanInfoSuccess, GetMyClanInfoFail>(getMyClanInfo, (sender, message) => success(message), (sender, message) => fail(message));
		}

		/// <summary>
		/// AskArtifact identifies the artifact by an int id, whereas VoteForArtifact takes the
		/// ObjectId of a request, so the two identify different things.
		/// </summary>
		public void AskArtifact(int artifactId, Action<AskClanArtifactSuccess> success, Action<AskClanArtifactFail> fail)
		{
			var askArtifact = new AskClanArtifact
			{
				ArtifactId = artifactId
			};

			Client.SendMessage<AskClanArtifactSuccess, AskClanArtifactFail>(askArtifact, (sender, message) => success(message), (sender, message) => fail(message));
		}

		public void VoteForArtifact(ObjectId requestId, Action<VoteForClanArtifactSuccess> success, Action<VoteForClanArtifactFail> fail)
		{
			var voteForArtifact = new VoteForClanArtifact
			{
				RequestId = requestId
			};

			Client.SendMessage<VoteForClanArtifactSuccess, VoteForClanArtifactFail>(voteForArtifact, (sender, message) => success(message), (sender, message) => fail(message));
		}

		/// <summary>
		/// Unwraps the response: success gets only the ClanRequests list and fail gets only the
		/// Reason value.
		/// </summary>
		public void GetMyClanRequests(Action<List<ClanRequestSent>> success, Action<GetMyClanRequestsFail.FailedReason> fail)
		{
			var getMyClanRequests = new GetMyClanRequests();

			Client.SendMessage<GetMyClanRequestsSuccess, GetMyClanRequestsFail>(getMyClanRequests, (sender, message) => success(message.ClanRequests), (sender, message) => fail(message.Reason));
		}

		/// <summary>
		/// The local named startRaidBoss holds a StartClanBoss. Success carries no data to
		/// onSuccess.
		/// </summary>
		public void StartClanBoss(int bossId, int championId, Action onSuccess, Action<StartClanBossFail.FailedReason> onFail)
		{
			var startRaidBoss = new StartClanBoss
			{
				BossId = bossId,
				ChampionId = championId
			};

			Client.SendMessage<StartClanBossSuccess, StartClanBossFail>(startRaidBoss, (sender, message) => onSuccess(), (sender, message) => onFail(message.Reason));
		}

		/// <summary>
		/// Sends the boss id together with an Evolve value; the local name startRaidBoss is reused
		/// here for an OpenClanBoss.
		/// </summary>
		public void OpenClanBoss(int bossId, int evolve, Action onSuccess, Action<OpenClanBossFail.FailedReason> onFail)
		{
			var startRaidBoss = new OpenClanBoss
			{
				BossId = bossId,
				Evolve = evolve
			};

			Client.SendMessage<OpenClanBossSuccess, OpenClanBossFail>(startRaidBoss, (sender, message) => onSuccess(), (sender, message) => onFail(message.Reason));
		}

		/// <summary>
		/// Reports the damage dealt as an int. Only the Reward from the success response reaches
		/// onSuccess.
		/// </summary>
		public void FinishClanBoss(int givenDamage, Action<UserReward> onSuccess, Action<FinishClanBossFail.FailedReason> onFail)
		{
			var finishClanBoss = new FinishClanBoss
			{
				GivenDamage = givenDamage
			};

			Client.SendMessage<FinishClanBossSuccess, FinishClanBossFail>(finishClanBoss, (sender, message) => onSuccess(message.Reward), (sender, message) => onFail(message.Reason));
		}

		/// <summary>
		/// Sends the new logo on its own. onSuccess gets no data back from the response.
		/// </summary>
		public void ChangeClanLogo(ClanLogoInfo logo, Action onSuccess, Action<ChangeClanLogoFail.FailedReason> onFail)
		{
			var changeClanLogo = new ChangeClanLogo
			{
				Logo = logo
			};

			Client.SendMessage<ChangeClanLogoSuccess, ChangeClanLogoFail>(changeClanLogo, (sender, message) => onSuccess(), (sender, message) => onFail(message.Reason));
		}
	}

}
