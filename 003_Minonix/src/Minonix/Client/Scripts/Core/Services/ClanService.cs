namespace Minonix.Client.Scripts.Core.Services {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Minonix.Client.Common;
	using Minonix.Client.Common.Models;
	using Minonix.Client.Core;
	using Minonix.Client.Core.Extensions;
	using Minonix.Client.Network;
	using Minonix.Client.Gui.Views.Popup.MailBox;
	using static Minonix.Client.Gui.Views.Screens.Clans.ClansSingnals;
	using Minonix.Client.Statistics.Events;
	using Minonix.Client.Statistics.Signals;
	using Minonix.Core.Logger;

	using global::Common.Models.Clans;
	using global::Core.Services;
	using global::Core.Services.Domain;

	using JetBrains.Annotations;

	using Motor.Protocol.Messages;
	using Motor.Protocol.Statistics;
	using Motor.Shared;
	using Motor.Shared.Enums;

	using global::Network.Publisher;

	using Minonix.Utils.Logger;

	using ClanInfo = Motor.Protocol.Statistics.ClanInfo;

	/// <summary>
	/// Сервис для работы с <see cref="IClanService"/>.
	/// </summary>
	public class ClanService : IClanService {
		/// <summary>
		/// Конструктор системы <see cref="ClanService"/>.
		/// </summary>
		[Construct]
		public ClanService([Name(global::Network.PublisherType.MotorPublisher)] global::Network.Publisher.INetworkPublisher publisher) {
			publisher.Subscribe<AskClanArtifactNotification>(OnAskClanArtifactNotification);
			publisher.Subscribe<VoteForClanArtifactNotification>(OnVoteForClanArtifactNotification);
			publisher.Subscribe<PromoteClanMemberNotification>(OnPromoteClanMemberNotification);
			publisher.Subscribe<JoinClanNotification>(OnJoinClanNotification);
			publisher.Subscribe<AcceptJoinClanNotification>(OnAcceptJoinClanNotification);
			publisher.Subscribe<DisbandClanNotification>(OnDisbandClanNotification);
			publisher.Subscribe<KickClanMemberNotification>(OnKickClanMemberNotification);
			publisher.Subscribe<OpenClanBossNotification>(OnOpenClanBossNotification);
			publisher.Subscribe<StartClanBossNotification>(OnStartClanBossNotification);
			publisher.Subscribe<FinishClanBossNotification>(OnFinishClanBossNotification);
			publisher.Subscribe<LeaveClanNotification>(OnLeaveClanNotification);
		}

		/// <summary>
		/// Данные о том был ли выполнен запрос заявок браться.
		/// </summary>
		/// <value>The is requests get.</value>
		public bool IsRequestsGet {
			get;
			set;
		}

		#region Injects
		
		/// <summary>
		/// Gets the server statistics.
		/// </summary>
		/// <value>The server statistics.</value>
		[Inject]
		[UsedImplicitly]
		public IServerStatistics ServerStatistics { get; private set; }
		
		/// <summary>
		/// Gets the app.
		/// </summary>
		/// <value>The app.</value>
		[Inject]
		[UsedImplicitly]
		public IApp App { get; private set; }

		/// <summary>
		/// Gets the mailbox model.
		/// </summary>
		/// <value>The mailbox model.</value>
		[Inject]
		[UsedImplicitly]
		public IMailBoxModel MailBoxModel { get; private set; }
		
		/// <summary>
		/// Gets the clan model.
		/// </summary>
		/// <value>The clan model.</value>
		[Inject]
		[UsedImplicitly]
		public IClanModel ClanModel { get; private set; }

		/// <summary>
		/// Gets the settings.
		/// </summary>
		/// <value>The settings.</value>
		[Inject]
		[UsedImplicitly]
		public ISettings Settings { get; set; }

		/// <summary>
		/// Gets the chat service.
		/// </summary>
		/// <value>The chat service.</value>
		[Inject]
		[UsedImplicitly]
		public IChatService ChatService { get; private set; }

		/// <summary>
		/// Gets the on leave clan signal.
		/// </summary>
		/// <value>The on leave clan signal.</value>
		[Inject]
		[UsedImplicitly]
		public OnLeaveClanSignal OnLeaveClanSignal { get; private set; }

		/// <summary>
		/// Gets the on disband clan signal.
		/// </summary>
		/// <value>The on disband clan signal.</value>
		[Inject]
		[UsedImplicitly]
		public OnDisbandClanSignal OnDisbandClanSignal { get; private set; }

		/// <summary>
		/// Gets the on kick clan member signal.
		/// </summary>
		/// <value>The on kick clan member signal.</value>
		[Inject]
		[UsedImplicitly]
		public OnKickClanMemberSignal OnKickClanMemberSignal { get; private set; }

		/// <summary>
		/// Gets the on promote clan member signal.
		/// </summary>
		/// <value>The on promote clan member signal.</value>
		[Inject]
		[UsedImplicitly]
		public OnPromoteClanMemberSignal OnPromoteClanMemberSignal { get; private set; }

		/// <summary>
		/// Gets the on request join clan signal.
		/// </summary>
		/// <value>The on request join clan signal.</value>
		[Inject]
		[UsedImplicitly]
		public OnRequestJoinClanSignal OnRequestJoinClanSignal { get; private set; }

		/// <summary>
		/// Gets the on fail join clan signal.
		/// </summary>
		/// <value>The on fail join clan signal.</value>
		[Inject]
		[UsedImplicitly]
		public OnFailJoinClanSignal OnFailJoinClanSignal { get; private set; }

		/// <summary>
		/// Gets the open clan boss signal.
		/// </summary>
		/// <value>The open clan boss signal.</value>
		[Inject]
		[UsedImplicitly]
		public OpenClanBossClanSignal OpenClanBossClanSignal { get; private set; }

		/// <summary>
		/// Gets the start clan boss signal.
		/// </summary>
		/// <value>The start clan boss signal.</value>
		[Inject]
		[UsedImplicitly]
		public StartClanBossClanSignal StartClanBossClanSignal { get; private set; }

		/// <summary>
		/// Gets the finish clan boss signal.
		/// </summary>
		/// <value>The finish clan boss signal.</value>
		[Inject]
		[UsedImplicitly]
		public FinishClanBossClanSignal FinishClanBossClanSignal { get; private set; }

		/// <summary>
		/// Gets the new mail signal.
		/// </summary>
		/// <value>The new mail signal.</value>
		[Inject]
		[UsedImplicitly]
		public NewMailSignal NewMailSignal { get; set; }

		/// <summary>
		/// Gets the send statistic event signal.
		/// </summary>
		/// <value>The send statistic event signal.</value>
		[Inject]
		[UsedImplicitly]
		public SendStatisticEventSignal SendStatisticEventSignal { get; private set; }

		/// <summary>
		/// Gets the open defeat clan boss reward popup signal.
		/// </summary>
		/// <value>The open defeat clan boss reward popup signal.</value>
		[Inject]
		[UsedImplicitly]
		public OpenDefeatClanBossRewardPopupSignal OpenDefeatClanBossRewardPopupSignal { get; private set; }

		/// <summary>
		/// Gets the get mail box signal.
		/// </summary>
		/// <value>The get mail box signal.</value>
		[Inject]
		[UsedImplicitly]
		public GetMailBoxSignal GetMailBoxSignal { get; set; }

		#endregion
		
		/// <summary>
		/// Request for creating a new clan.
		/// </summary>
		/// <param name="clanSettings">Clan settings.</param>
		/// <param name="onSuccess">Action on success.</param>
		/// <param name="onFail">Action on fail.</param>
		public void CreateClan(ClanSettings clanSettings, Action<ObjectId> onSuccess, Action<CreateClanFail.FailedReason> onFail) {
			NetworkManager.Instance.CreateClan(clanSettings, success => {
				// The local clan info is built from the id only; the rest fills in through
				// GetMyClanInfo and GetMyClan. Its vote limit comes from the app's clan settings.
				App.ClanInfo = new global::Common.Models.Clans.ClanInfo(App.Settings.ClanSettings.MaxArtifactVotesPerDay) {Id = success.ClanId};
				// Gems are deducted locally on success only, matching the server charge without
				// waiting for a wallet refresh.
				App.UserInfo.Wallet.WithdrawCurrency(CurrencyType.Gems,
													 App.Settings.ClanSettings.CreationCostInGems);
				this.ChatService.EnterClanChat();
				if (onSuccess != null) {
					onSuccess(success.ClanId);
				}
			},
				fail => {
				if (onFail != null) {
					onFail(fail.Reason);
				}
			});
		}

		/// <summary>
		/// Updates the clan.
		/// </summary>
		/// <param name="clanSettings">Clan settings.</param>
		/// <param name="success">Success.</param>
		/// <param name="fail">Fail.</param>
		public void UpdateClan(ClanSettings clanSettings, Action success, Action<UpdateClanFail.FailedReason> fail) {
			NetworkManager.Instance.UpdateClan(clanSettings, succeed => {
				success();
			}, failed => {
				fail(failed.Reason);
			});
		}

		/// <summary>
		/// Leave the clan, reset the clan id.
		/// </summary>
		public void LeaveClan() {
			NetworkManager.Instance.LeaveClan(() => {
				// The request for the current clan is removed before ClanInfo is cleared, because
				// its Id is read here.
				this.ClanModel.RemoveClanRequest(this.App.ClanInfo.Id);
				this.App.ClanInfo = null;
				this.ClanModel.MyClanInfo = null;
				this.ChatService.LeaveClanChat();
				
				this.SendStatisticEventSignal.Dispatch(StatisticsEventType.ClanClickLeave,
													   SendStatisticEventSignal.EmptyArgs);
				this.OnLeaveClanSignal.Dispatch();
			});
		}

		/// <summary>
		/// Kick the clan member by id.
		/// </summary>
		/// <param name="characterId">Character identifier.</param>
		public void KickClanMember(ObjectId characterId) {
			// A member who is attacking the boss right now cannot be kicked; the request is never
			// sent, and neither callback nor signal fires.
			if (this.ClanModel.ActiveClanBossInfo.AttackingCharacterId == characterId) {
				LogService.Warning(this, LogType.Clans, "Cant kick clan member. Member attack boss now");
				return;
			}
			NetworkManager.Instance.KickClanMember(characterId, () => {
				// The signal carries true when the kicked id is the local user's own character.
				this.OnKickClanMemberSignal.Dispatch(characterId == this.App.UserData.CharacterId);
			});
		}

		/// <summary>
		/// Promote the clan member by id with clan rights.
		/// </summary>
		/// <param name="characterId">Character identifier.</param>
		/// <param name="clanRights">Clan rights.</param>
		public void PromoteClanMember(ObjectId characterId, ClanRights clanRights) {
			NetworkManager.Instance.PromoteClanMember(characterId, clanRights, () => {
				// The local rights are updated only when the promoted member is the user and their
				// member info has already been loaded by GetClanMembers.
				if (characterId == this.App.UserData.CharacterId && this.App.UserInfo.ClanMemberInfo != null) {
					this.App.UserInfo.ClanMemberInfo.Rights = clanRights;
				}
				this.OnPromoteClanMemberSignal.Dispatch();
			});
		}

		/// <summary>
		/// Запрос на вступление в клан.
		/// </summary>
		/// <param name="clanId">Идентификатор клана.</param>
		/// <param name="clanEntryType">Режим входа в клан.</param>
		public void JoinClan(ObjectId clanId, ClanEntry clanEntryType) {
			NetworkManager.Instance.JoinClan(clanId, () => {
				// Only an open clan admits the user at once, so only then does the local clan info
				// get created and the chat entered. For an application-based clan the user stays
				// clanless until AcceptJoinClanNotification arrives.
				if (clanEntryType == ClanEntry.Opened) {
					this.App.ClanInfo = new global::Common.Models.Clans.ClanInfo(App.Settings.ClanSettings.MaxArtifactVotesPerDay) {Id = clanId};
					this.ChatService.EnterClanChat();
					this.SendStatisticEventSignal.Dispatch(StatisticsEventType.ClanClickJoin,
														   SendStatisticEventSignal.EmptyArgs);
				}
				else if (clanEntryType == ClanEntry.ByRequest) {
					this.SendStatisticEventSignal.Dispatch(StatisticsEventType.ClanClickRequestJoin,
														   SendStatisticEventSignal.EmptyArgs);
				}
				
				// A sent request is recorded for both entry types, including the open one where
				// the user is already a member.
				this.ClanModel.ClanRequestSent.Add(new ClanRequestSent() {
					ClanId = clanId,
					Status = ClanRequestStatus.Active,
				});
				this.OnRequestJoinClanSignal.Dispatch();
			}, () => {
				this.OnFailJoinClanSignal.Dispatch();
			});
		}

		/// <summary>
		/// Clan leader deleted clan.
		/// </summary>
		/// <param name="onSuccess">сообщение об успешном расформировании.</param>
		/// <param name="onFail">Action on fail.</param>
		public void DisbandClan(Action onSuccess, Action<DisbandClanFail.FailedReason> onFail) {
			// Disbanding is refused while any member is attacking the boss. onFail is not called
			// in this case, so the caller gets no callback.
			if (this.ClanModel.ActiveClanBossInfo.AttackingCharacterId != ObjectId.Empty) {
				LogService.Warning(this, LogType.Clans, "Cant disband clan. Member attack boss now");
				return;
			}
			NetworkManager.Instance.DisbandClan(success => {
				this.App.ClanInfo = null;
				this.ClanModel.MyClanInfo = null;
				this.ChatService.LeaveClanChat();

				this.OnDisbandClanSignal.Dispatch();
				this.SendStatisticEventSignal.Dispatch(StatisticsEventType.ClanClickDismiss,
													   SendStatisticEventSignal.EmptyArgs);
				if (onSuccess != null) {
					onSuccess();
				}
			}, fail => {
				if (onFail != null) {
					onFail(fail.Reason);
				}
			});
		}

		/// <summary>
		/// Get the clan members by clan id.
		/// </summary>
		/// <param name="clanId">Clan identifier.</param>
		/// <param name="onGetMembers">action on completion request.</param>
		public void GetClanMembers(ObjectId clanId, Action<List<ClanMemberModel>> onGetMembers) {
			ServerStatistics.GetClanMembers(clanId, members => {
				var items = new List<ClanMemberModel>();

				DateTime now = DateTime.Now;
				// Sorting happens before the loop so that Position reflects rank order: the first
				// member after sorting gets Position 1, the tenth gets 10.
				members.Sort(this.CompareClanMembers);
				for (int i = 0; i < members.Count; i++) {
					// Uses local time, so LastLoginDate is assumed to be in the same time base as
					// DateTime.Now.
					var time = now - members[i].LastLoginDate;
					var model = new ClanMemberModel() {
						Position = i + 1,
						Name = members[i].Name,
						Level = members[i].Level,
						Rights = members[i].Rights,
						CharacterId = members[i].CharacterId,
						IsOnline = members[i].Online,
						WasOnline = time.GetShortFormatedTime(),
						PvpScore = members[i].PvpScore,
						BossGivenDamage =  members[i].BossGivenDamage,
					};

					// For the local user the member info is cached on the app and the user is
					// always shown online, whatever the server reported.
					if (members[i].CharacterId == this.App.UserData.CharacterId) {
						this.App.UserInfo.ClanMemberInfo = members[i];
						model.IsUser = true;
						model.IsOnline = true;
					}

					items.Add(model);

					// Contains relies on ClanMemberModel equality. Without value equality each
					// fetch builds new instances, so ClanMembers keeps growing with duplicates.
					if (!this.ClanModel.ClanMembers.Contains(model)) {
						this.ClanModel.ClanMembers.Add(model);
					}
				}

				// MyClanMembers is replaced only when the requested clan is the user's own, so
				// looking at other clans leaves it alone.
				if (this.App.ClanInfo != null && this.App.ClanInfo.Id == clanId) {
					this.ClanModel.MyClanMembers.Clear();
					this.ClanModel.MyClanMembers.AddRange(items);
				}

				if (onGetMembers != null) {
					onGetMembers(items);
				}
			}, s => {
				LogService.Error(this, LogType.Clans, s);
				if (onGetMembers != null) {
					// On failure the callback gets null, not an empty list, so callers must check
					// for null.
					onGetMembers(null);
				}
			});
		}

		/// <summary>
		/// Обновление информации о своем клане (раз в минуту).
		/// </summary>
		/// <param name="onSuccess">The on success.</param>
		public void GetMyClanInfo(Action onSuccess) {
			if (this.App == null || this.App.ClanInfo == null) {
				return;
			}
			NetworkManager.Instance.GetMyClanInfo(success => {
				// The user may have left between sending and receiving, so ClanInfo is checked
				// again inside the callback.
				if (this.App.ClanInfo == null) {
					LogService.Log(this, LogType.Clans, "Clan is null.");
					return;
				}

				// The lists are cleared and refilled rather than replaced, so anything holding
				// these list references sees the new contents. A null list from the server leaves
				// them empty.
				this.App.ClanInfo.ArtifactRequests.Clear();
				if (success.ArtifactRequests != null) {
					this.App.ClanInfo.ArtifactRequests.AddRange(success.ArtifactRequests);
				}

				this.App.ClanInfo.ArtifactVotes.Clear();
				if (success.ArtifactVotes != null) {
					this.App.ClanInfo.ArtifactVotes.AddRange(success.ArtifactVotes);
				}

				this.App.ClanInfo.LastArtifactRequestTime = success.LastArtifactRequestTime;

				this.ClanModel.ClanPoints.Change(success.ClanPoints);
				// Null collections from the server become empty lists so readers never have to
				// check for null.
				this.ClanModel.BossUsedChampions = success.BossUsedChampions ?? new List<int>();
				this.ClanModel.ActiveBosses = success.ActiveBosses ?? new List<ActiveClanBossInfo>();
				this.ClanModel.MaxKnownBossOrder = success.MaxKnownBossOrder;
				this.ClanModel.KilledBosses = success.KilledBosses ?? new List<KilledClanBossInfo>();
				this.Settings.BossSettings.LastBossAttackTime = success.LastBossAttackTime;
				
				// onSuccess is called without a null check and is never called on failure.
				onSuccess();
			}, fail => {
				LogService.Warning(this, LogType.Clans, "Get my clan info failed: {0}", fail.Reason);
			});
		}

		/// <summary>
		/// Получение всей информации о своем клане (при входе в меню и после добавления участника).
		/// </summary>
		/// <param name="onGetMyClan">Получение информации о своем клане.</param>
		public void GetMyClan(Action onGetMyClan) {
			if (this.App.ClanInfo == null) {
				// IsRequestsGet makes the sent-requests list load only once per session, since
				// GetMyClanRequests appends to ClanRequestSent instead of replacing it.
				if (!this.IsRequestsGet) {
					this.GetMyClanRequests(onGetMyClan);
				}
				else {
					onGetMyClan();
				}
				return;
			}

			if (!this.IsRequestsGet) {
				this.GetMyClanRequests(() => {
					// The members are loaded before the clan info. On any failure the chain stops
					// and onGetMyClan is never called.
					this.GetClanMembers(this.App.ClanInfo.Id, list => {
						this.GetClanInfo(this.App.ClanInfo.Id, clanInfo => {
							onGetMyClan();
						});
					});
				});
			}
			else {
				this.GetClanMembers(this.App.ClanInfo.Id, list => {
					this.GetClanInfo(this.App.ClanInfo.Id, clanInfo => {
						onGetMyClan();
					});
				});
			}
		}

		/// <summary>
		/// Request for clan requests.
		/// </summary>
		public void GetMyClanRequests(Action success) {
			// The flag is set before the request is sent, so a failed request is not retried on
			// later calls.
			this.IsRequestsGet = true;
			if (this.App.ClanInfo == null) {
				NetworkManager.Instance.GetMyClanRequests(s => {
					if (s != null && s.Count != 0) {
						this.ClanModel.ClanRequestSent.AddRange(s);
					}
					success();
				}, s => {
					LogService.Warning(this, LogType.Clans, "GetMyClanRequests failed: {0}", s);
					success();
				});
			}
			else {
				success();
			}
		}

		/// <summary>
		/// Boss battle start.
		/// </summary>
		/// <param name="bossId">Boss id.</param>
		/// <param name="championId">Champion id.</param>
		/// <param name="onSuccess">On success.</param>
		/// <param name="onFail">On fail.</param>
		public void StartClanBoss(int bossId, int championId, Action onSuccess, Action onFail) {
			NetworkManager.Instance.StartClanBoss(bossId, championId, onSuccess, reason => {
				LogService.Warning(this, LogType.Clans, "StartClanBoss failed: {0}", reason);
				onFail();
			});
		}

		/// <summary>
		/// Request to open the next boss.
		/// </summary>
		/// <param name="bossId">Boss id.</param>
		/// <param name="evolve">Boss evolve.</param>
		/// <param name="onSuccess">On success.</param>
		/// <param name="onFail">On fail.</param>
		public void OpenClanBoss(int bossId, int evolve, Action onSuccess, Action onFail) {
			NetworkManager.Instance.OpenClanBoss(bossId, evolve, () => {
				if (onSuccess != null) {
					onSuccess();
				}
			}, reason => {
				LogService.Warning(this, LogType.Clans, "OpenClanBoss failed: {0}", reason);
				if (onFail != null) {
					onFail();
				}
			});
		}
		
		/// <summary>
		/// Смена клан эмблемы.
		/// </summary>
		/// <param name="logo">Идентификатор лого.</param>
		/// <param name="onSuccess">Данные об успешной смене лого.</param>
		/// <param name="onFail">Информация об ошибке.</param>
		public void ChangeClanLogo(ClanLogoInfo logo, Action onSuccess, Action onFail) {
			NetworkManager.Instance.ChangeClanLogo(logo, () => {
				// The icon cost is deducted locally only after the server confirms the change.
				this.App.UserInfo.Wallet.WithdrawCurrency(CurrencyType.Gems, this.Settings.ClanSettings.IconChangeCost);
				onSuccess();
			}, reason => {
				LogService.Warning(this, LogType.Clans, "ChangeClanLogo failed: {0}", reason);
				onFail();
			});
		}

		#region Privates

		/// <summary>
		/// Получение информации о клане.
		/// </summary>
		/// <param name="clanId">Clan id.</param>
		/// <param name="onGetClanInfo">Completion block</param>
		private void GetClanInfo(ObjectId clanId, Action<ClanInfo> onGetClanInfo) {
			// Whenever the clan info succeeds the clan chat is entered again. The failure path
			// logs and never calls the callback.
			ServerStatistics.GetClanInfo(clanId, clanInfo => {
				this.ClanModel.MyClanInfo = clanInfo;

				this.ChatService.EnterClanChat();
				if (onGetClanInfo != null) {
					onGetClanInfo(clanInfo);
				}
			}, s => {
				LogService.Error(this, LogType.Clans, s);
			});
		}

		/// <summary>
		/// Права -> Уровень.
		/// </summary>
		/// <returns>The clan members.</returns>
		/// <param name="first">First.</param>
		/// <param name="second">Second.</param>
		private int CompareClanMembers(ClanMemberInfo first, ClanMemberInfo second) {
			// Higher rights sort first, then higher level; arguments are swapped relative to
			// first.CompareTo(second) to get descending order. Equal rights and level compare as
			// 0, and List.Sort is not stable, so such members may swap positions between calls.
			int rightsComparsion = second.Rights.CompareTo(first.Rights);
			if (rightsComparsion != 0) {
				return rightsComparsion;
			}
			return second.Level.CompareTo(first.Level);
		}

		/// <summary>
		/// Invokes after fighting artifacts request send.
		/// </summary>
		/// <param name="message">The message.</param>
		private void OnAskClanArtifactNotification(AskClanArtifactNotification message) {
			if (this.App.ClanInfo == null) {
				LogService.Log(this, LogType.Clans, "Clan is null.");
				return;
			}

			LogService.Log(this, LogType.Clans, "Ask clan artifact {0} from {1}", message.Request.ArtifactId, message.Request.CharacterId);
			this.App.ClanInfo.ArtifactRequests.Add(message.Request);
		}

		/// <summary>
		/// Identifies the message from the server and updates the data on the request
		/// to receive a fighting artifact from the clan members.
		/// </summary>
		/// <param name="message">The message.</param>
		private void OnVoteForClanArtifactNotification(VoteForClanArtifactNotification message) {
			if (this.App.ClanInfo == null) {
				LogService.Log(this, LogType.Clans, "Clan is null.");
				return;
			}

			// Requests are matched by Id. A vote for a request not held locally is added first so
			// its vote count is still tracked.
			var artifactRequest = this.App.ClanInfo.ArtifactRequests.FirstOrDefault(a => a.Id == message.Request.Id);
			if (artifactRequest == null) {
				artifactRequest = message.Request;
				this.App.ClanInfo.ArtifactRequests.Add(artifactRequest);
			}

			// Only the vote count is copied onto the local request; its other fields stay as
			// stored locally.
			artifactRequest.VotesReceived = message.Request.VotesReceived;

			// A request is dropped once votes received equals votes required. The check is for
			// equality only, so a count that passes the requirement without matching it keeps the
			// request in the list.
			if (artifactRequest.VotesReceived == artifactRequest.VotesRequired) {
				this.App.ClanInfo.ArtifactRequests.Remove(artifactRequest);
				// Only the requester gets the new mail signal, since the voted item goes to their
				// mail.
				if (artifactRequest.CharacterId == this.App.UserData.CharacterId) {
					this.NewMailSignal.Dispatch();
				}
			}
		}

		/// <summary>
		/// Invokes after promote clan member completed.
		/// </summary>
		/// <param name="message">The message.</param>
		private void OnPromoteClanMemberNotification(PromoteClanMemberNotification message) {
			this.MailBoxModel.AddValue(new MailBoxVo {
				Type = MailBoxType.NewClanLeader,
				ClanRights = message.Rights,
			});
			this.NewMailSignal.Dispatch();
		}

		/// <summary>
		/// Invokes after request accept to join clan.
		/// </summary>
		/// <param name="message">The message.</param>
		private void OnAcceptJoinClanNotification(AcceptJoinClanNotification message) {
			// Acceptance replaces any local clan info with a fresh one holding just the id; the
			// pending request for that clan is then removed.
			this.App.ClanInfo = new global::Common.Models.Clans.ClanInfo(this.App.Settings.ClanSettings.MaxArtifactVotesPerDay) {
				Id = message.ClanId
			};
			this.ClanModel.RemoveClanRequest(message.ClanId);
			this.OnRequestJoinClanSignal.Dispatch();
			this.ChatService.EnterClanChat();
		}

		/// <summary>
		/// Invokes after clan disband.
		/// </summary>
		/// <param name="message">The message.</param>
		private void OnDisbandClanNotification(DisbandClanNotification message) {
			this.App.ClanInfo = null;
			this.ClanModel.MyClanInfo = null;
			this.ChatService.LeaveClanChat();

			this.OnDisbandClanSignal.Dispatch();
		}

		/// <summary>
		/// Invokes after the user was kicked from the clan.
		/// </summary>
		/// <param name="message">The message.</param> 
		private void OnKickClanMemberNotification(KickClanMemberNotification message) {
			// This reads ClanInfo.Id before clearing it, so it needs ClanInfo to be non-null when
			// the notification arrives.
			this.ClanModel.RemoveClanRequest(this.App.ClanInfo.Id);
			this.App.ClanInfo = null;
			this.ClanModel.MyClanInfo = null;
			this.ChatService.LeaveClanChat();

			this.OnLeaveClanSignal.Dispatch();
		}

		/// <summary>
		/// Invokes after some join clan completed.
		/// </summary>
		/// <param name="message">The message.</param>
		private void OnJoinClanNotification(JoinClanNotification message) {
			this.NewMailSignal.Dispatch();
		}

		/// <summary>
		/// Uses when boss open.
		/// </summary>
		/// <param name="message">The message.</param>
		private void OnOpenClanBossNotification(OpenClanBossNotification message) {
			var clanBossModels = this.ClanModel.ClanBosses;
			for (var index = 0; index < clanBossModels.Count; index++) {
				if (clanBossModels[index].ClanBoss.BaseId == message.ActiveBoss.BossId) {
					// The required points are deducted from the local total so the display updates
					// before the next GetMyClanInfo refresh. Only the first boss with a matching
					// BaseId is charged, and if none matches nothing is deducted.
					this.ClanModel.ClanPoints.Change(this.ClanModel.ClanPoints.Value - clanBossModels[index].ClanBoss.RequiredClanPoints);
					break;
				}
			}
			this.ClanModel.UpdateActiveBoss(message.ActiveBoss);
			this.OpenClanBossClanSignal.Dispatch(message.ActiveBoss.BossId);
		}

		/// <summary>
		/// Uses when boss battle start.
		/// </summary>
		/// <param name="message">The message.</param>
		private void OnStartClanBossNotification(StartClanBossNotification message) {
			// The attacker record is kept so kick and disband can check who is fighting right now.
			this.ClanModel.ActiveClanBossInfo = message.ActiveBoss;
			this.ClanModel.UpdateActiveBoss(message.ActiveBoss);

			this.StartClanBossClanSignal.Dispatch(message.ActiveBoss.BossId);
		}

		/// <summary>
		/// Called when [leave clan notification].
		/// </summary>
		/// <param name="message">Message.</param>
		private void OnLeaveClanNotification(LeaveClanNotification message) {
			// The count is decremented locally instead of refetched; nothing is done while
			// MyClanInfo is not loaded.
			if (this.ClanModel.MyClanInfo != null) {
				this.ClanModel.MyClanInfo.MembersCount--;
			}
		}

		/// <summary>
		/// Uses when boss battle finish.
		/// </summary>
		/// <param name="message">The message.</param>
		private void OnFinishClanBossNotification(FinishClanBossNotification message) {
			// Only a boss whose HP reached exactly 0 counts as killed; any other finish just
			// clears the active attack below.
			if (message.ActiveBoss.CurrentHp == 0) {
				// Killing a boss advances the known order by one, so the next boss in order
				// becomes known without a fresh GetMyClanInfo call.
				this.ClanModel.MaxKnownBossOrder++;
				this.ClanModel.KilledBosses.Add(new KilledClanBossInfo {
					BossId = message.ActiveBoss.BossId,
					TimeStamp = DateTime.UtcNow,
				});
				this.GetMailBoxSignal.Dispatch();
				this.OpenDefeatClanBossRewardPopupSignal.Dispatch();
			}
			// The active boss record is reset to BossId -1 and an empty attacker whether or not
			// the boss died, which lifts the guards in KickClanMember and DisbandClan that check
			// AttackingCharacterId.
			this.ClanModel.ActiveClanBossInfo.BossId = -1;
			this.ClanModel.ActiveClanBossInfo.AttackingCharacterId = ObjectId.Empty;
			this.ClanModel.UpdateActiveBoss(message.ActiveBoss);

			this.FinishClanBossClanSignal.Dispatch(message.ActiveBoss.BossId);
		}
		#endregion
	}
}
