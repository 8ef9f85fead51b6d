// Stand-in for the game's servers (not rebuilt): answers plainly from memory.
// Replies between characters: PvP against a bot, clans, and the chat connection.
using System;
using System.Collections.Generic;
using System.Linq;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;

namespace GameServer
{
    public sealed partial class StandInServer
    {
        private const int PvpSearching = 1, PvpInBattle = 2, PvpReady = 3;

        private void RegisterSocialHandlers()
        {
            On<BeginPvpSearch>(BeginPvpSearch);
            On<CancelPvpSearch>((s, m) =>
            {
                if (Me(s).PvpState != PvpSearching) return CancelPvpSearchFail.NotInPvpSearch;
                Me(s).PvpState = 0;
                StopSearch(Me(s));
                return new CancelPvpSearchSuccess();
            });
            On<PvpBattleReady>((s, m) =>
            {
                if (Me(s).PvpState < PvpInBattle) return PvpBattleReadyFail.NotInPvp;
                if (Me(s).PvpState == PvpReady) return PvpBattleReadyFail.ReadySet;
                Me(s).PvpState = PvpReady;
                SetReady(Me(s));
                return new PvpBattleReadySuccess();
            });
            // The moves go on to the opponent (a bot is played by the client itself).
            On<PvpMatchStones>((s, m) => Me(s).PvpState < PvpInBattle ? PvpMatchStonesFail.NotInPvp : Relay(s, m, new PvpMatchStonesSuccess()));
            On<PvpCastEntity>((s, m) => Me(s).PvpState < PvpInBattle ? PvpCastEntityFail.NotInPvp : Relay(s, m, new PvpCastEntitySuccess()));
            On<PvpTargetEffect>((s, m) => Me(s).PvpState < PvpInBattle ? PvpTargetEffectFail.NotInPvp : Relay(s, m, new PvpTargetEffectSuccess()));
            On<PvpEndTurn>((s, m) => Me(s).PvpState < PvpInBattle ? PvpEndTurnFail.NotInPvp : EndTurn(s));
            On<PvpShowEmotion>((s, m) => Me(s).PvpState < PvpInBattle ? PvpShowEmotionFail.NotInPvp : Relay(s, m, new PvpShowEmotionSuccess(), false));
            // The opponent is told (or, away, told when it comes back); each side then sends its PvpFinishBattle (the one who gave up a loss).
            On<PvpGiveUp>((s, m) =>
            {
                if (Me(s).PvpState < PvpInBattle) return PvpGiveUpFail.NotInPvp;
                RoomOf(Me(s)).Lost[RoomOf(Me(s)).SideOf(Me(s))] = true;
                return Relay(s, m, new PvpGiveUpSuccess(), false);
            });
            On<PvpFinishBattle>(PvpFinishBattle);
            On<PvpAskRevenge>(AskRevenge);
            On<PvpAcceptRevenge>(AcceptRevenge);
            On<PvpCancelRevenge>(CancelRevenge);
            On<RestorePvpSession>(RestorePvpSession);
            On<RestorePvpReplay>(RestorePvpReplay);

            On<GetMyClanRequests>((s, m) =>
            {
                if (State.ClanOf(Me(s)) != null) return GetMyClanRequestsFail.AlreadyInClan;
                return new GetMyClanRequestsSuccess { ClanRequests = Me(s).ClanRequests };
            });
            On<GetMyClanInfo>((s, m) =>
            {
                var clan = State.ClanOf(Me(s));
                if (clan == null) return GetMyClanInfoFail.NotInClan;
                return new GetMyClanInfoSuccess
                {
                    ArtifactRequests = clan.ArtifactRequests,
                    ArtifactVotes = clan.ArtifactVoters.Where(v => v.Value.Contains(Me(s).Id)).Select(v => new ArtifactVoteInfo { RequestId = v.Key, Timestamp = DateTime.UtcNow }).ToList(),
                    ActiveBosses = clan.ActiveBosses,
                    KilledBosses = clan.KilledBosses,
                    MaxKnownBossOrder = clan.KilledBosses.Select(k => Design.ClanBossSettings.Bosses.First(b => b.Id == k.BossId).Order).DefaultIfEmpty(0).Max(),
                    BossUsedChampions = Me(s).ClanBossChampions
                };
            });
            On<CreateClan>(CreateClan);
            On<JoinClan>(JoinClan);
            On<LeaveClan>(LeaveClan);
            On<DisbandClan>((s, m) =>
            {
                var clan = State.ClanOf(Me(s));
                if (clan == null) return DisbandClanFail.NotInClan;
                if (clan.Members[Me(s).Id] != ClanRights.Leader) return DisbandClanFail.NoRights;
                foreach (var member in clan.Members.Keys.Select(State.FindCharacter))
                {
                    member.Profile.Clan = null;
                    if (member != Me(s)) Push(member, new DisbandClanNotification());
                }
                State.Clans.Remove(clan.Id);
                return new DisbandClanSuccess();
            });
            On<AcceptJoinClan>((s, m) => AnswerJoinRequest(s, m.RequestId, true));
            On<RejectJoinClan>((s, m) => AnswerJoinRequest(s, m.RequestId, false));
            On<KickClanMember>((s, m) =>
            {
                var clan = State.ClanOf(Me(s));
                if (m.CharacterId == Me(s).Id) return KickClanMemberFail.SelfKick;
                if (clan == null) return KickClanMemberFail.NotInClan;
                if (!clan.Members.ContainsKey(m.CharacterId)) return KickClanMemberFail.MemberNotFound;
                if (clan.Members[Me(s).Id] <= clan.Members[m.CharacterId]) return KickClanMemberFail.NoRights;
                clan.Members.Remove(m.CharacterId);
                var member = State.FindCharacter(m.CharacterId);
                member.Profile.Clan = null;
                Push(member, new KickClanMemberNotification());
                return new KickClanMemberSuccess();
            });
            On<PromoteClanMember>((s, m) =>
            {
                var clan = State.ClanOf(Me(s));
                if (m.CharacterId == Me(s).Id) return PromoteClanMemberFail.SelfPromote;
                if (clan == null) return PromoteClanMemberFail.NotInClan;
                if (!clan.Members.ContainsKey(m.CharacterId)) return PromoteClanMemberFail.MemberNotFound;
                // The leader sets any rank; an officer only raises a member to officer.
                var mine = clan.Members[Me(s).Id];
                if (mine != ClanRights.Leader && !(mine == ClanRights.Officer && clan.Members[m.CharacterId] == ClanRights.Member && m.Rights == ClanRights.Officer))
                    return PromoteClanMemberFail.NoRights;
                clan.Members[m.CharacterId] = m.Rights;
                if (m.Rights == ClanRights.Leader) clan.Members[Me(s).Id] = ClanRights.Officer;
                Push(State.FindCharacter(m.CharacterId), new PromoteClanMemberNotification { Rights = m.Rights });
                return new PromoteClanMemberSuccess();
            });
            On<UpdateClan>((s, m) =>
            {
                var clan = State.ClanOf(Me(s));
                if (clan == null) return UpdateClanFail.NotInClan;
                if (clan.Members[Me(s).Id] == ClanRights.Member) return UpdateClanFail.NoRights;
                if ((m.Description ?? string.Empty).Length > Design.ClanSettings.DescriptionMaxLength) return UpdateClanFail.InvalidDescription;
                clan.Description = m.Description;
                clan.EntryType = m.EntryType;
                clan.MinEntryLevel = m.MinEntryLevel;
                return new UpdateClanSuccess();
            });
            On<ChangeClanLogo>((s, m) =>
            {
                var clan = State.ClanOf(Me(s));
                var profile = Me(s).Profile;
                if (m.Logo == null) return ChangeClanLogoFail.MissedLogo;
                if (clan == null) return ChangeClanLogoFail.NotInClan;
                if (clan.Members[Me(s).Id] == ClanRights.Member) return ChangeClanLogoFail.NoRights;
                if (profile.Gems < Design.ClanSettings.IconChangeCost) return ChangeClanLogoFail.NotEnoughGems;
                profile.Gems -= Design.ClanSettings.IconChangeCost;
                clan.Logo = m.Logo;
                return new ChangeClanLogoSuccess();
            });
            On<AskClanArtifact>((s, m) =>
            {
                var clan = State.ClanOf(Me(s));
                var artifact = Design.Artifacts.FirstOrDefault(a => a.Id == m.ArtifactId);
                if (clan == null) return AskClanArtifactFail.NotInClan;
                if (artifact == null) return AskClanArtifactFail.ArtifactNotFound;
                var request = new ArtifactRequestInfo
                {
                    Id = ObjectId.NewObjectId(), Created = DateTime.UtcNow, ClanId = clan.Id, CharacterId = Me(s).Id,
                    ArtifactId = artifact.Id, VotesRequired = artifact.RequiredVotes, VotesReceived = 0
                };
                clan.ArtifactRequests.Add(request);
                clan.ArtifactVoters[request.Id] = new HashSet<ObjectId>();
                PushToClan(clan, new AskClanArtifactNotification { Request = request });
                return new AskClanArtifactSuccess();
            });
            On<VoteForClanArtifact>(VoteForClanArtifact);
            On<OpenClanBoss>(OpenClanBoss);
            On<StartClanBoss>(StartClanBoss);
            On<FinishClanBoss>(FinishClanBoss);

            On<JoinChat>((s, m) =>
            {
                var character = State.FindCharacter(m.CharacterId);
                if (character == null) return new JoinChatFail();
                s.Character = character;
                s.InChat = true;
                // Joining anew (a restarted client) is outside the clan chat until it enters it.
                character.InClanChat = false;
                return new JoinChatSuccess();
            });
            On<EnterClanChat>((s, m) =>
            {
                var clan = State.ClanOf(Me(s));
                if (clan == null) return EnterClanChatFail.NotInClan;
                if (Me(s).InClanChat) return EnterClanChatFail.AlreadyEntered;
                Me(s).InClanChat = true;
                // The room's last messages, of those private ones the player's own.
                var seen = clan.Chat.Where(c => c.RecipientId == null || c.RecipientId.Value == Me(s).Id || c.SenderId == Me(s).Id).ToList();
                return new EnterClanChatSuccess { Messages = seen.Skip(Math.Max(0, seen.Count - 50)).ToList() };
            });
            On<LeaveClanChat>((s, m) =>
            {
                if (!Me(s).InClanChat) return LeaveClanChatFail.AlreadyLeft;
                Me(s).InClanChat = false;
                return new LeaveClanChatSuccess();
            });
            On<SendChatMessage>(SendChatMessage);
        }

        private IMessage BeginPvpSearch(Session session, BeginPvpSearch message)
        {
            var character = Me(session);
            var profile = character.Profile;
            if (character.PvpState == PvpSearching) return BeginPvpSearchFail.AlreadyInPvpSearch;
            if (character.PvpState >= PvpInBattle) return BeginPvpSearchFail.AlreadyInPvp;
            if (!profile.ChampionSlots.Any(s => s.ChampionId == message.ChampionId)) return BeginPvpSearchFail.ChampionNotFound;
            if (!message.Tutorial && !profile.CompletedMissions.Any(c => c.Id == Design.PvpSettings.OpenAfterMission)) return BeginPvpSearchFail.MissionFinishRequired;
            if (!message.Tutorial && string.IsNullOrEmpty(profile.Name)) return BeginPvpSearchFail.NameNotSet;
            Search(session, character, message.ChampionId, message.Tutorial);
            return new BeginPvpSearchSuccess();
        }

        /// <summary>A win adds PvpWinScore, the league's xp and a step towards the chest; a loss takes PvpWinScore (not below 0).</summary>
        private IMessage PvpFinishBattle(Session session, PvpFinishBattle message)
        {
            var character = Me(session);
            if (character.PvpState < PvpInBattle) return PvpFinishBattleFail.NotInPvp;
            var reply = new PvpFinishBattleSuccess { RevengeAvailabilityTime = RevengeTime };
            var won = message.Result == Motor.Protocol.Messages.PvpFinishBattle.BattleResult.Win;
            if (won)
            {
                var pvp = character.Profile.Pvp;
                var league = Design.PvpLeagues.FirstOrDefault(l => pvp.Score >= l.MinScore && pvp.Score <= l.MaxScore);
                reply.LevelupRewards = State.AddXp(character, league == null ? 0 : league.UserXp);
                if (++pvp.WinsForChest >= Design.PvpSettings.WinsForChest)
                {
                    var chest = State.Data.PvpChest;
                    reply.ChestReward = new PvpChestRewardInfo { ChestId = 1, Coins = chest.Coins, Dust = chest.Dust, Gems = chest.Gems };
                    character.Profile.Coins += chest.Coins;
                    character.Profile.Dust += chest.Dust;
                    character.Profile.Gems += chest.Gems;
                    pvp.WinsForChest = 0;
                }
            }
            var topScore = character.Profile.Pvp.TopScore;
            EndPvp(character, won);
            reply.Pvp = character.Profile.Pvp;
            // A league reached for the first time pays its reward.
            var reached = Design.PvpLeagues.FirstOrDefault(l => reply.Pvp.Score >= l.MinScore && reply.Pvp.Score <= l.MaxScore);
            if (won && reached != null && reached.MinScore > topScore)
                reply.LeagueReward = State.Give(character, reached.Reward);
            return reply;
        }

        private void EndPvp(Character character, bool won)
        {
            var pvp = character.Profile.Pvp;
            pvp.Score = Math.Max(0, pvp.Score + (won ? State.Data.PvpWinScore : -State.Data.PvpWinScore));
            pvp.TopScore = Math.Max(pvp.TopScore, pvp.Score);
            character.PvpState = 0;
            var room = RoomOf(character);
            if (room == null) return;
            room.Finished[room.SideOf(character)] = true;
            room.Lost[room.SideOf(character)] |= !won;
        }

        private void PushToClan(Clan clan, IMessage message)
        {
            foreach (var member in clan.Members.Keys.Select(State.FindCharacter))
                Push(member, message);
        }

        private IMessage CreateClan(Session session, CreateClan message)
        {
            var character = Me(session);
            var settings = Design.ClanSettings;
            var title = (message.Title ?? string.Empty).Trim();
            if (State.ClanOf(character) != null) return CreateClanFail.AlreadyInClan;
            if (title.Length < settings.TitleMinLength || title.Length > settings.TitleMaxLength) return CreateClanFail.MissedTitle;
            if (message.Logo == null) return CreateClanFail.MissedLogo;
            if ((message.Description ?? string.Empty).Length > settings.DescriptionMaxLength) return CreateClanFail.InvalidDescription;
            if (State.Clans.Values.Any(c => string.Equals(c.Title, title, StringComparison.OrdinalIgnoreCase))) return CreateClanFail.TitleAlreadyUsed;
            if (character.Profile.Gems < settings.CreationCostInGems) return CreateClanFail.NotEnoughMoney;
            character.Profile.Gems -= settings.CreationCostInGems;
            var clan = new Clan
            {
                Id = ObjectId.NewObjectId(), Tag = State.Clans.Count + 1, Title = title, Description = message.Description,
                Logo = message.Logo, EntryType = message.EntryType, MinEntryLevel = message.MinEntryLevel
            };
            clan.Members.Add(character.Id, ClanRights.Leader);
            State.Clans.Add(clan.Id, clan);
            character.Profile.Clan = new UserClan { ClanId = clan.Id };
            return new CreateClanSuccess { ClanId = clan.Id };
        }

        /// <summary>An open clan takes the character at once; a clan by request records a request for its leaders.</summary>
        private IMessage JoinClan(Session session, JoinClan message)
        {
            var character = Me(session);
            Clan clan;
            if (State.ClanOf(character) != null) return JoinClanFail.AlreadyInClan;
            if (!State.Clans.TryGetValue(message.ClanId, out clan)) return JoinClanFail.ClanNotFound;
            if (clan.EntryType == ClanEntry.Closed) return JoinClanFail.ClosedClan;
            if (character.Profile.Level.CurrentLevel < clan.MinEntryLevel) return JoinClanFail.LevelRequired;
            if (clan.Members.Count >= Design.ClanSettings.MaxMembersNumber) return JoinClanFail.NoFreePlace;
            if (clan.EntryType == ClanEntry.ByRequest)
            {
                if (character.ClanRequests.Any(r => r.ClanId == clan.Id && r.Status == ClanRequestStatus.Active)) return JoinClanFail.RequestDuplication;
                if (character.ClanRequests.Any(r => r.ClanId == clan.Id && r.Status == ClanRequestStatus.Rejected)) return JoinClanFail.StillRejected;
                var id = ObjectId.NewObjectId();
                character.ClanRequests.Add(new ClanRequestSent { Id = id, ClanId = clan.Id, Status = ClanRequestStatus.Active });
                clan.Requests.Add(new ClanRequestReceived { Id = id, CharacterId = character.Id });
                return new JoinClanSuccess { ClanId = clan.Id };
            }
            PushToClan(clan, new JoinClanNotification());
            clan.Members.Add(character.Id, ClanRights.Member);
            character.Profile.Clan = new UserClan { ClanId = clan.Id };
            return new JoinClanSuccess { ClanId = clan.Id };
        }

        private IMessage AnswerJoinRequest(Session session, ObjectId requestId, bool accept)
        {
            var clan = State.ClanOf(Me(session));
            if (clan == null) return accept ? AcceptJoinClanFail.NotInClan : (IMessage)RejectJoinClanFail.NotInClan;
            if (clan.Members[Me(session).Id] == ClanRights.Member) return accept ? AcceptJoinClanFail.NoRights : (IMessage)RejectJoinClanFail.NoRights;
            var request = clan.Requests.FirstOrDefault(r => r.Id == requestId);
            if (request == null) return accept ? AcceptJoinClanFail.RequestNotFound : (IMessage)RejectJoinClanFail.RequestNotFound;
            var requester = State.FindCharacter(request.CharacterId);
            if (accept && State.ClanOf(requester) != null) return AcceptJoinClanFail.AlreadyJoined;
            if (accept && clan.Members.Count >= Design.ClanSettings.MaxMembersNumber) return AcceptJoinClanFail.NoFreePlace;
            clan.Requests.Remove(request);
            foreach (var sent in requester.ClanRequests.Where(r => r.Id == requestId))
                sent.Status = accept ? ClanRequestStatus.Accepted : ClanRequestStatus.Rejected;
            if (!accept)
            {
                Push(requester, new RejectJoinClanNotification { ClanId = clan.Id });
                return new RejectJoinClanSuccess();
            }
            clan.Members.Add(requester.Id, ClanRights.Member);
            requester.Profile.Clan = new UserClan { ClanId = clan.Id };
            Push(requester, new AcceptJoinClanNotification { ClanId = clan.Id });
            return new AcceptJoinClanSuccess();
        }

        private IMessage LeaveClan(Session session, LeaveClan message)
        {
            var character = Me(session);
            var clan = State.ClanOf(character);
            if (clan == null) return LeaveClanFail.NotInClan;
            if (clan.Members[character.Id] == ClanRights.Leader && clan.Members.Count > 1) return LeaveClanFail.NoRights;
            clan.Members.Remove(character.Id);
            character.Profile.Clan = null;
            character.InClanChat = false;
            if (clan.Members.Count == 0)
                State.Clans.Remove(clan.Id);
            PushToClan(clan, new LeaveClanNotification { MemberId = character.Id });
            return new LeaveClanSuccess();
        }

        /// <summary>When a request gets its votes, the asker receives the artifact.</summary>
        private IMessage VoteForClanArtifact(Session session, VoteForClanArtifact message)
        {
            var character = Me(session);
            var clan = State.ClanOf(character);
            if (clan == null) return VoteForClanArtifactFail.NotInClan;
            var request = clan.ArtifactRequests.FirstOrDefault(r => r.Id == message.RequestId);
            if (request == null) return VoteForClanArtifactFail.RequestNotFound;
            if (request.CharacterId == character.Id) return VoteForClanArtifactFail.CantSelfVote;
            if (request.VotesReceived >= request.VotesRequired) return VoteForClanArtifactFail.RequestVotesExceed;
            if (!clan.ArtifactVoters[request.Id].Add(character.Id)) return VoteForClanArtifactFail.VoteDuplication;
            request.VotesReceived++;
            if (request.VotesReceived == request.VotesRequired)
                State.AddArtifact(State.FindCharacter(request.CharacterId), request.ArtifactId, 1);
            PushToClan(clan, new VoteForClanArtifactNotification { Request = request });
            return new VoteForClanArtifactSuccess();
        }

        /// <summary>An officer or the leader opens a boss at one of its evolves (from 1), with that evolve's health.</summary>
        private IMessage OpenClanBoss(Session session, OpenClanBoss message)
        {
            var clan = State.ClanOf(Me(session));
            var boss = Design.ClanBossSettings.Bosses.FirstOrDefault(b => b.Id == message.BossId);
            if (clan == null) return OpenClanBossFail.NotInClan;
            if (clan.Members[Me(session).Id] == ClanRights.Member) return OpenClanBossFail.NoRights;
            if (boss == null) return OpenClanBossFail.UnknownBoss;
            if (message.Evolve < 1 || message.Evolve > boss.Evolves.Count) return OpenClanBossFail.UnknownEvolve;
            if (clan.ActiveBosses.Any(b => b.BossId == boss.Id)) return OpenClanBossFail.AlreadyOpened;
            var active = new ActiveClanBossInfo { BossId = boss.Id, Evolve = message.Evolve, CurrentHp = boss.Evolves[message.Evolve - 1].Hp, AttackingCharacterId = ObjectId.Empty };
            clan.ActiveBosses.Add(active);
            PushToClan(clan, new OpenClanBossNotification { ActiveBoss = active });
            return new OpenClanBossSuccess();
        }

        /// <summary>One member at a time attacks an open boss, each champion once.</summary>
        private IMessage StartClanBoss(Session session, StartClanBoss message)
        {
            var character = Me(session);
            var clan = State.ClanOf(character);
            if (clan == null) return StartClanBossFail.NotInClan;
            var active = clan.ActiveBosses.FirstOrDefault(b => b.BossId == message.BossId);
            if (active == null) return StartClanBossFail.BossNotFound;
            if (!character.Profile.Champions.Any(c => c.BaseId == message.ChampionId)) return StartClanBossFail.ChampionNotFound;
            if (character.ClanBossChampions.Contains(message.ChampionId)) return StartClanBossFail.ChampionUsed;
            if (clan.ActiveBosses.Any(b => b.AttackingCharacterId != ObjectId.Empty)) return StartClanBossFail.UnderAttack;
            active.AttackingCharacterId = character.Id;
            character.ClanBossChampions.Add(message.ChampionId);
            PushToClan(clan, new StartClanBossNotification { ActiveBoss = active });
            return new StartClanBossSuccess();
        }

        /// <summary>The attack pays a coin per point of damage; a killed boss leaves each member who hit it the evolve's defeat reward in the mail.</summary>
        private IMessage FinishClanBoss(Session session, FinishClanBoss message)
        {
            var character = Me(session);
            var clan = State.ClanOf(character);
            if (clan == null) return FinishClanBossFail.NotInClan;
            var active = clan.ActiveBosses.FirstOrDefault(b => b.AttackingCharacterId == character.Id);
            if (active == null) return FinishClanBossFail.AttackNotStarted;
            var damage = Math.Max(0, Math.Min(message.GivenDamage, active.CurrentHp));
            int given;
            clan.BossDamage.TryGetValue(character.Id, out given);
            clan.BossDamage[character.Id] = given + damage;
            active.CurrentHp -= damage;
            active.AttackingCharacterId = ObjectId.Empty;
            if (active.CurrentHp == 0)
            {
                var evolve = Design.ClanBossSettings.Bosses.First(b => b.Id == active.BossId).Evolves[active.Evolve - 1];
                var reward = (evolve.DefeatRewards ?? new List<Motor.Model.Boss.DefeatReward>()).FirstOrDefault();
                var rank = 0;
                foreach (var hit in clan.BossDamage.OrderByDescending(d => d.Value))
                {
                    var member = State.FindCharacter(hit.Key);
                    if (member != null && reward != null)
                        member.Rewards.Add(new ClanBossRewardInfo { RewardId = ObjectId.NewObjectId(), Items = reward.Reward, BossId = active.BossId, LeagueId = reward.Id, Rank = ++rank, TotalDamage = hit.Value });
                }
                clan.ActiveBosses.Remove(active);
                clan.KilledBosses.Add(new KilledClanBossInfo { BossId = active.BossId, TimeStamp = DateTime.UtcNow });
                clan.BossDamage.Clear();
            }
            PushToClan(clan, new FinishClanBossNotification { ActiveBoss = active });
            return new FinishClanBossSuccess { Reward = State.Give(character, new GameItem[] { new CoinsGameItem { Amount = damage } }) };
        }

        /// <summary>Sent to every chat connection: a private message (one with a recipient, in either room) to its recipient's
        /// and the sender's, else of the room's clan members in the clan chat, or of everyone.</summary>
        private IMessage SendChatMessage(Session session, SendChatMessage message)
        {
            var character = Me(session);
            var clan = State.ClanOf(character);
            if (message.Room == ChatRoom.Clan && clan == null) return SendChatMessageFail.MissedRoom;
            var chat = new ChatMessage { Timestamp = DateTime.UtcNow, Room = message.Room, SenderId = character.Id, RecipientId = message.RecipientId, Body = message.Body };
            if (message.Room == ChatRoom.Clan)
                clan.Chat.Add(chat);
            foreach (var target in ChatSessions())
            {
                var to = target.Character;
                if (message.RecipientId != null ? to.Id == message.RecipientId.Value || to == character
                    : message.Room != ChatRoom.Clan || clan.Members.ContainsKey(to.Id) && to.InClanChat)
                    Push(target, new ChatMessageReceived { Message = chat });
            }
            return new SendChatMessageSuccess();
        }
    }
}
