/*
 * Sends clan requests: create, update, leave, kick, promote, join, disband, handle join requests,
 * fetch my clan and my requests, ask and vote for artifacts, run clan bosses and change the logo.
 * Its callback shapes vary. Some methods pass whole success and fail messages, some pass only a
 * nested FailedReason, some use bare Action callbacks, and LeaveClan, KickClanMember and
 * PromoteClanMember take no failure callback at all. It is disposable.
 */
using System;
using System.Collections.Generic;
using Core.Services.Domain;
using Motor.Protocol.Messages;
using Motor.Protocol.Statistics;
using Motor.Shared;
using Motor.Shared.Enums;

namespace Minonix.Client.Network.Proxy
{
	public interface IClanProxy : IDisposable
	{
		/// <summary>
		/// CreateClan and UpdateClan both take a full ClanSettings value.
		/// </summary>
		void CreateClan(ClanSettings clanSettings, Action<CreateClanSuccess> succeed, Action<CreateClanFail> failed);

		void UpdateClan(ClanSettings clanSettings, Action<UpdateClanSuccess> succeed, Action<UpdateClanFail> failed);

		/// <summary>
		/// Only a success callback is taken, so the caller gets no notice of a failure through this
		/// method.
		/// </summary>
		void LeaveClan(Action succeed);

		void KickClanMember(ObjectId characterId, Action succeed);

		/// <summary>
		/// The new rights are given as ClanRights for the member with the given character id.
		/// </summary>
		void PromoteClanMember(ObjectId characterId, ClanRights clanRights, Action succeed);

		/// <summary>
		/// Both callbacks are parameterless, so a failure carries no reason here.
		/// </summary>
		void JoinClan(ObjectId clanId, Action succeed, Action fail);

		void DisbandClan(Action<DisbandClanSuccess> succeed, Action<DisbandClanFail> failed);

		/// <summary>
		/// Join requests are referred to by request id, not by character id; a failure gives only
		/// the FailedReason.
		/// </summary>
		void AcceptJoinClan(ObjectId requestId, Action onSucceed, Action<AcceptJoinClanFail.FailedReason> onFail);

		void RejectJoinClan(ObjectId requestId, Action onSucceed, Action<RejectJoinClanFail.FailedReason> onFail);

		void GetMyClanInfo(Action<GetMyClanInfoSuccess> success, Action<GetMyClanInfoFail> fail);

		void AskArtifact(int artifactId, Action<AskClanArtifactSuccess> success, Action<AskClanArtifactFail> fail);

		void VoteForArtifact(ObjectId requestId, Action<VoteForClanArtifactSuccess> success, Action<VoteForClanArtifactFail> fail);

		/// <summary>
		/// Success yields the list of sent clan requests directly, not a wrapping message.
		/// </summary>
		void GetMyClanRequests(Action<List<ClanRequestSent>> success, Action<GetMyClanRequestsFail.FailedReason> fail);

		/// <summary>
		/// The clan boss steps are OpenClanBoss, StartClanBoss and FinishClanBoss, and each reports
		/// failure as its own FailedReason.
		/// </summary>
		void StartClanBoss(int bossId, int championId, Action onSuccess, Action<StartClanBossFail.FailedReason> onFail);

		void OpenClanBoss(int bossId, int evolve, Action onSuccess, Action<OpenClanBossFail.FailedReason> onFail);

		/// <summary>
		/// The damage dealt goes up to the server, and the success callback returns the resulting
		/// UserReward.
		/// </summary>
		void FinishClanBoss(int givenDamage, Action<UserReward> onSuccess, Action<FinishClanBossFail.FailedReason> onFail);

		void ChangeClanLogo(ClanLogoInfo logo, Action onSuccess, Action<ChangeClanLogoFail.FailedReason> onFail);
	}
}
