/*
 * Clan service contract covering creation, settings, membership, requests, clan bosses and logo.
 * Results return through callbacks. Create, update and disband report a typed FailedReason, while
 * leave, kick, promote and join take no callbacks.
 */
namespace Minonix.Client.Scripts.Core.Services
{
	#region Imports

	using Minonix.Client.Common.Models;
	using global::Core.Services.Domain;
	using Motor.Protocol.Messages;
	using Motor.Shared;
	using Motor.Shared.Enums;
	using System;
	using System.Collections.Generic;

	#endregion Imports

	public interface IClanService
	{
		#region All Methods

		/// <summary>
		/// The success callback gets an ObjectId, unlike update and disband, whose success
		/// callbacks take no argument.
		/// </summary>
		void CreateClan(ClanSettings clanSettings, Action<ObjectId> onSuccess, Action<CreateClanFail.FailedReason> onFail);

		void UpdateClan(ClanSettings clanSettings, Action success, Action<UpdateClanFail.FailedReason> fail);

		void LeaveClan();

		void KickClanMember(ObjectId characterId);

		void PromoteClanMember(ObjectId characterId, ClanRights clanRights);

		void JoinClan(ObjectId clanId, ClanEntry clanEntryType);

		void DisbandClan(Action onSuccess, Action<DisbandClanFail.FailedReason> onFail);

		/// <summary>
		/// Members arrive as a list of ClanMemberModel, and there is no failure callback.
		/// </summary>
		void GetClanMembers(ObjectId clanId, Action<List<ClanMemberModel>> onGetMembers);

		void GetMyClan(Action onGetMyClan);

		void GetMyClanInfo(Action onSuccess);

		void GetMyClanRequests(Action success);

		void StartClanBoss(Int32 bossId, Int32 championId, Action onSuccess, Action onFail);

		void OpenClanBoss(Int32 bossId, Int32 evolve, Action onSuccess, Action onFail);

		void ChangeClanLogo(ClanLogoInfo logo, Action onSuccess, Action onFail);

		#endregion All Methods
	}
}
