// Stand-in for the game's servers (not rebuilt): answers plainly from memory.
// Replies to the frontend requests of one character: login, profile, tutorial, missions, deck, cards, obelisks, store, mail, world boss.
using System;
using System.Collections.Generic;
using System.Linq;
using Motor.Model;
using Motor.Model.Extensions;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;
using UnityEngine.Purchasing;

namespace GameServer
{
    public sealed partial class StandInServer
    {
        private DesignModel Design { get { return State.Design; } }

        private static Character Me(Session session)
        {
            if (session.Character == null)
                throw new InvalidOperationException("not logged in");
            return session.Character;
        }

        /// <summary>After a purchase for gems the server pushes the wallet it now holds (UserUpdateResponse), its energy refilled.</summary>
        private void PushWallet(Session session)
        {
            var profile = Me(session).Profile;
            State.RefillEnergy(Me(session));
            Push(session, new UserUpdateResponse { Coins = profile.Coins, Gems = profile.Gems, Dust = profile.Dust, Energy = profile.Energy });
        }

        private void RegisterHandlers()
        {
            On<Login>(Login);
            On<Ping>((s, m) => new Pong());
            On<InitUserProfile>(InitUserProfile);
            On<GetInbox>(GetInbox);
            On<UpdateTutorialProgress>((s, m) =>
            {
                var profile = Me(s).Profile;
                profile.TutorialProgress = m.Progress;
                return new UpdateTutorialProgressSuccess();
            });
            On<CompleteTutorial>((s, m) =>
            {
                var profile = Me(s).Profile;
                if (profile.TutorialCompleted) return CompleteTutorialFail.AlreadyCompleted;
                profile.TutorialCompleted = true;
                return new CompleteTutorialSuccess();
            });
            On<SetCharacterName>((s, m) =>
            {
                var profile = Me(s).Profile;
                if (string.IsNullOrWhiteSpace(m.Value)) return SetCharacterNameFail.MissedName;
                if (!string.IsNullOrEmpty(profile.Name)) return SetCharacterNameFail.AlreadySet;
                profile.Name = m.Value;
                return new SetCharacterNameSuccess();
            });
            On<UsePromoCode>(UsePromoCode);
            On<Feedback>((s, m) => { Me(s).Feedbacks.Add(m); return new FeedbackSuccess(); });
            On<SetFeedbackReceived>((s, m) => { Me(s).Profile.FeedbackReceived = true; return new SetFeedbackReceivedSuccess(); });

            On<StartMission>(StartMission);
            On<FinishMission>(FinishMission);
            On<GetMissionRewardInfo>(GetMissionRewardInfo);

            On<UpdateDeck>(UpdateDeck);
            On<SelectChampion>(SelectChampion);
            On<BuyChampionSlot>(BuyChampionSlot);

            On<GetUnitUpgradeInfo>(GetUnitUpgradeInfo);
            On<UpgradeUnit>(UpgradeUnit);
            On<EvolveUnit>(EvolveUnit);
            On<EvolveTutorialUnit>(EvolveTutorialUnit);
            On<GetSpellEvolutionCost>(GetSpellEvolutionCost);
            On<EvolveSpell>(EvolveSpell);

            On<DrawObelisk>(DrawObelisk);
            On<CollectChestReward>(CollectChestReward);

            On<GetEnergyCost>((s, m) =>
            {
                var profile = Me(s).Profile;
                State.RefillEnergy(Me(s));
                var amount = m.Amount > 0 ? m.Amount : Math.Max(0, profile.MaxEnergy - profile.Energy);
                return new GetEnergyCostSuccess { EnergyAmount = amount, Gems = amount * State.Data.GemsPerEnergy };
            });
            On<BuyEnergy>((s, m) =>
            {
                var profile = Me(s).Profile;
                State.RefillEnergy(Me(s));
                if (m.Amount <= 0) return BuyEnergyFail.WrongEnergyAmount;
                if (profile.Gems < m.Amount * State.Data.GemsPerEnergy) return BuyEnergyFail.NotEnoughGems;
                profile.Gems -= m.Amount * State.Data.GemsPerEnergy;
                profile.Energy += m.Amount;
                PushWallet(s);
                return new BuyEnergySuccess { ServerTime = DateTime.UtcNow };
            });
            On<BuyItem>(BuyItem);
            On<BuyDust>((s, m) =>
            {
                var profile = Me(s).Profile;
                var gems = (m.Amount + State.Data.DustPerGem - 1) / State.Data.DustPerGem;
                if (m.Amount <= 0 || profile.Gems < gems) return BuyDustFail.NotEnoughGems;
                profile.Gems -= gems;
                profile.Dust += m.Amount;
                PushWallet(s);
                return new BuyDustSuccess();
            });
            On<BuyArtifact>((s, m) =>
            {
                var artifact = Design.Artifacts.FirstOrDefault(a => a.Id == m.ArtifactId);
                if (artifact == null || m.Amount <= 0) return BuyArtifactFail.ArtifactNotFound;
                var profile = Me(s).Profile;
                if (profile.Gems < artifact.BuyPriceInGems * m.Amount) return BuyArtifactFail.NotEnoughGems;
                profile.Gems -= artifact.BuyPriceInGems * m.Amount;
                State.AddArtifact(Me(s), artifact.Id, m.Amount);
                PushWallet(s);
                return new BuyArtifactSuccess();
            });
            On<CompletePurchase>(CompletePurchase);
            On<RollbackPurchase>((s, m) => Design.MarketPacks.Any(p => p.Id == m.PackageId) ? (IMessage)new RollbackPurchaseSuccess() : RollbackPurchaseFail.PackageNotFound);
            // No ad is available.
            On<TryViewAdForEnergy>((s, m) => TryViewAdForEnergyFail.MaxCountReached);
            On<GiveEnergyForAdView>((s, m) => GiveEnergyForAdViewFail.MaxCountReached);

            On<TakeReward>(TakeReward);
            On<ReadMessage>((s, m) =>
            {
                var ids = m.MessageIds ?? new List<ObjectId>();
                if (Me(s).Messages.RemoveAll(x => ids.Contains(x.MessageId)) == 0) return ReadMessageFail.NotFound;
                return new ReadMessageSuccess();
            });
            On<SendGift>(SendGift);
            On<AcceptGift>(AcceptGift);
            On<AskEnergy>((s, m) =>
            {
                foreach (var target in (m.CharacterIds ?? new List<ObjectId>()).Select(State.FindCharacter).Where(t => t != null))
                {
                    target.EnergyRequesters.Add(new EnergyRequest { Id = ObjectId.NewObjectId(), CharacterId = Me(s).Id });
                    Push(target, new UserNotificationResponse { Type = UserNotificationResponse.NotificationType.EnergyAsked });
                }
                return new AskEnergySuccess();
            });
            On<GiveEnergy>((s, m) =>
            {
                var request = Me(s).EnergyRequesters.FirstOrDefault(r => r.Id == m.RequestId);
                var asker = request == null ? null : State.FindCharacter(request.CharacterId);
                if (asker == null) return new GiveEnergyFail();
                Me(s).EnergyRequesters.Remove(request);
                asker.EnergyResponders.Add(new EnergyRequest { Id = ObjectId.NewObjectId(), CharacterId = Me(s).Id });
                Push(asker, new UserNotificationResponse { Type = UserNotificationResponse.NotificationType.EnergyGiven });
                return new GiveEnergySuccess();
            });
            On<ConsumeEnergy>((s, m) =>
            {
                var request = Me(s).EnergyResponders.FirstOrDefault(r => r.Id == m.RequestId);
                if (request == null) return ConsumeEnergyFail.UserReachedRequestsLimit;
                Me(s).EnergyResponders.Remove(request);
                Me(s).Profile.Energy += Design.GameSettings.EnergyAmountForFriendRequest;
                return new ConsumeEnergySuccess();
            });

            On<GetFbConnectRewardInfo>((s, m) => State.Data.FbConnectReward ?? (IMessage)GetFbConnectRewardInfoFail.RewardNotFound);
            RegisterConnectHandlers();
            On<CollectFbFriendsInviteReward>((s, m) => CollectFbFriendsInviteRewardFail.UserDoesNotHaveEnoughFriends);
            On<GetFacebookInvites>((s, m) => new GetFacebookInvitesSuccess { FbInvites = new List<string>(), FbInvitesAccepted = new List<string>() });
            On<InviteFbFriends>((s, m) => new InviteFbFriendsSuccess());

            On<AttackBoss>(AttackBoss);
        }

        private IMessage Login(Session session, Login message)
        {
            var character = State.FindCharacter(message.CharacterId);
            if (character == null || character.Ticket != message.Ticket)
                return LoginFail.AccessDenied;
            session.Character = character;
            character.PvpState = 0;
            return new LoginSuccess { ServerTime = DateTime.UtcNow, DebugLogging = State.Data.DebugLogging, PendingPve = false, PendingPvp = PendingPvp(character) };
        }

        /// <summary>The first login of a day grants that day's reward (the client adds it to the wallet it is sent) and moves on to the next day.</summary>
        private IMessage InitUserProfile(Session session, InitUserProfile message)
        {
            var character = Me(session);
            State.RefillEnergy(character);
            var profile = character.Profile;
            UserDailyReward reward = null;
            if (character.DailyChestDate != DateTime.UtcNow.Date)
            {
                character.DailyChestDate = DateTime.UtcNow.Date;
                character.DailyChest = new UserChest { Id = character.DailyReward.CurrentDay, TimeToOpen = TimeSpan.Zero, Identifier = "0" };
                reward = new UserDailyReward { CurrentDay = character.DailyReward.CurrentDay };
                profile = ProtoBuf.Serializer.DeepClone(profile);
                PayDailyReward(character, true);
            }
            // The chest is sent with the time it has left since it was given, which the client counts down.
            var chest = character.DailyChest;
            var left = chest.TimeToOpen - (DateTime.UtcNow - character.ChestTime);
            return new InitUserProfileSuccess
            {
                Profile = profile,
                ActiveBoss = State.ActiveBoss,
                DailyReward = reward,
                DailyRewardChest = new UserChest { Id = chest.Id, Identifier = chest.Identifier, TimeToOpen = left > TimeSpan.Zero ? left : TimeSpan.Zero },
                Obelisks = State.Data.Obelisks
            };
        }

        private IMessage GetInbox(Session session, GetInbox message)
        {
            var character = Me(session);
            var clan = State.ClanOf(character);
            return new GetInboxSuccess
            {
                TodaysGiftRecipients = character.TodaysGiftRecipients,
                EnergyRequesters = character.EnergyRequesters,
                EnergyResponders = character.EnergyResponders,
                ReceivedGifts = character.Gifts,
                Rewards = character.Rewards,
                Messages = character.Messages,
                ClanRequests = clan != null && clan.Members[character.Id] != ClanRights.Member ? clan.Requests : new List<ClanRequestReceived>()
            };
        }

        private IMessage UsePromoCode(Session session, UsePromoCode message)
        {
            var character = Me(session);
            var code = State.Data.PromoCodes.Keys.FirstOrDefault(k => string.Equals(k, message.Code, StringComparison.OrdinalIgnoreCase));
            if (code == null) return UsePromoCodeFail.NotFound;
            if (!character.UsedPromoCodes.Add(code)) return UsePromoCodeFail.AlreadyUsed;
            character.Rewards.Add(new PromoRewardInfo { RewardId = ObjectId.NewObjectId(), Identifier = code, Items = State.Data.PromoCodes[code] });
            return new UsePromoCodeSuccess();
        }

        // ---- missions ----

        private IMessage StartMission(Session session, StartMission message)
        {
            var character = Me(session);
            var profile = character.Profile;
            Mission mission;
            if (!profile.ChampionSlots.Any(s => s.ChampionId == message.ChampionId)) return StartMissionFail.ChampionNotFound;
            if (!Design.Missions.TryGetValue(message.MissionId, out mission)) return StartMissionFail.SpecialQuestIsNotAvailable;
            State.RefillEnergy(character);
            if (profile.Energy < mission.EnergyCost) return StartMissionFail.NotEnoughEnergy;
            profile.Energy -= mission.EnergyCost;
            var attemptId = ObjectId.NewObjectId();
            character.Attempts[attemptId] = mission.Id;
            return new StartMissionSuccess { AttemptId = attemptId, Area = CampaignOf(mission).Identifier };
        }

        private Campaign CampaignOf(Mission mission)
        {
            return Design.Campaigns.Values.First(c => c.Quests.Any(q => q.Id == mission.QuestId));
        }

        /// <summary>The mission after this one: the next of its quest, else the first of the next quest or campaign.</summary>
        private Mission NextMission(Mission mission)
        {
            var campaign = CampaignOf(mission);
            var quests = campaign.Quests.OrderBy(q => q.Order).ToList();
            var campaigns = new[] { campaign }.Concat((campaign.CampaignIdsToOpen ?? new List<int>()).Select(id => Design.Campaigns[id]));
            var order = campaigns.SelectMany(c => c.Quests.OrderBy(q => q.Order))
                .SelectMany(q => Design.Missions.Values.Where(m => m.QuestId == q.Id).OrderBy(m => m.Order)).ToList();
            var at = order.IndexOf(mission);
            return at + 1 < order.Count ? order[at + 1] : null;
        }

        private static List<GameItem> ItemsOf(MissionReward reward)
        {
            var items = new List<GameItem>();
            if (reward == null) return items;
            items.AddRange((reward.Units ?? new List<int>()).Select(id => new UnitGameItem { Id = id, Evolve = 1, Level = 1 }));
            items.AddRange((reward.Spells ?? new List<int>()).Select(id => new SpellGameItem { Id = id, Evolve = 1 }));
            items.AddRange((reward.Artifacts ?? new List<int>()).Select(id => new ArtifactGameItem { Id = id, Amount = 1 }));
            items.AddRange((reward.Champions ?? new List<int>()).Select(id => new ChampionGameItem { Id = id }));
            return items;
        }

        /// <summary>A won mission pays 20 coins and 10 xp per energy it cost, plus its first (or, replayed, its second) reward.</summary>
        private IMessage FinishMission(Session session, FinishMission message)
        {
            var character = Me(session);
            var profile = character.Profile;
            int attemptMission;
            Mission mission;
            if (!character.Attempts.TryGetValue(message.AttemptId, out attemptMission)) return FinishMissionFail.AttemptNotFound;
            if (attemptMission != message.MissionId || !Design.Missions.TryGetValue(message.MissionId, out mission)) return FinishMissionFail.MissionNotFound;
            character.Attempts.Remove(message.AttemptId);
            var reply = new FinishMissionSuccess { MissionIds = profile.CurrentMissions, ServerTime = DateTime.UtcNow, MissionReward = new UserReward(), Stars = MissionStar.None };
            if (!message.IsCompleted)
                return reply;

            var completed = profile.CompletedMissions.FirstOrDefault(c => c.Id == mission.Id);
            var items = ItemsOf(completed == null ? mission.FirstReward : mission.SecondReward);
            items.Add(new CoinsGameItem { Amount = 20 * mission.EnergyCost });
            reply.MissionReward = State.Give(character, items);
            reply.MissionReward.Xp = 10 * mission.EnergyCost;
            reply.LevelupRewards = State.AddXp(character, 10 * mission.EnergyCost);
            var enemies = mission.Waves.Sum(w => w.Units == null ? 0 : w.Units.Count);
            reply.Stars = MissionStar.First | (message.KilledGuardians >= enemies ? MissionStar.Second : MissionStar.None);
            if (completed != null)
            {
                completed.Stars |= reply.Stars;
                return reply;
            }

            profile.CompletedMissions.Add(new CompletedMission { Id = mission.Id, Stars = reply.Stars });
            var next = NextMission(mission);
            // The last mission stays current, so the list is never empty.
            if (next != null)
            {
                profile.CurrentMissions.Remove(mission.Id);
                if (!profile.CompletedMissions.Any(c => c.Id == next.Id) && !profile.CurrentMissions.Contains(next.Id))
                    profile.CurrentMissions.Add(next.Id);
            }
            if (next == null || next.QuestId != mission.QuestId)
            {
                var quest = CampaignOf(mission).Quests.First(q => q.Id == mission.QuestId);
                reply.QuestReward = State.Give(character, quest.Rewards);
            }
            reply.MissionIds = profile.CurrentMissions;
            return reply;
        }

        private IMessage GetMissionRewardInfo(Session session, GetMissionRewardInfo message)
        {
            var profile = Me(session).Profile;
            Mission mission;
            if (!Design.Missions.TryGetValue(message.MissionId, out mission)) return GetMissionRewardInfoFail.MissionNotFound;
            var completed = profile.CompletedMissions.Any(c => c.Id == mission.Id);
            if (!completed && !profile.CurrentMissions.Contains(mission.Id)) return GetMissionRewardInfoFail.MissionIsNotAvailable;
            var reward = (completed ? mission.SecondReward : mission.FirstReward) ?? new MissionReward();
            return new GetMissionRewardInfoSuccess
            {
                Gems = 0,
                MaxCoins = 20 * mission.EnergyCost,
                MaxDust = 0,
                Champions = (reward.Champions ?? new List<int>()).Select(id => new MissionLootChampion { Id = id, DropChance = 100, Stars = MissionStar.First }).ToList(),
                Units = (reward.Units ?? new List<int>()).Select(id => new MissionLootUnit { Id = id, Evolve = 1, Level = 1, DropChance = 100, Stars = MissionStar.First }).ToList(),
                Spells = (reward.Spells ?? new List<int>()).Select(id => new MissionLootSpell { Id = id, Evolve = 1, DropChance = 100, Stars = MissionStar.First }).ToList(),
                Artifacts = (reward.Artifacts ?? new List<int>()).Select(id => new MissionLootArtifact { Id = id, Amount = 1, DropChance = 100, Stars = MissionStar.First }).ToList()
            };
        }

        // ---- deck and champions ----

        private IMessage UpdateDeck(Session session, UpdateDeck message)
        {
            var profile = Me(session).Profile;
            var slot = profile.ChampionSlots.FirstOrDefault(s => s.ChampionId == message.ChampionId);
            var units = message.Units ?? new List<ObjectId>();
            var spells = message.Spells ?? new List<ObjectId>();
            if (slot == null) return UpdateDeckFail.ChampionNotFound;
            if (units.Count > profile.UnitsDeckSize || units.Distinct().Count() != units.Count) return UpdateDeckFail.InvalidDeckUnits;
            if (spells.Count > profile.SpellsDeckSize || spells.Distinct().Count() != spells.Count) return UpdateDeckFail.InvalidDeckSpells;
            if (units.Any(id => !profile.Units.Any(u => u.Id == id))) return UpdateDeckFail.UnitNotFound;
            if (spells.Any(id => !profile.Spells.Any(x => x.Id == id))) return UpdateDeckFail.SpellNotFound;
            slot.Deck = new UserChampionSlot.ChampionDeck { Units = units, Spells = spells };
            return new UpdateDeckSuccess();
        }

        /// <summary>
        /// A champion already in a slot becomes current; otherwise it takes the old champion's slot (a free slot when
        /// no old champion is named). Replacing a champion costs ChampionChangePrice gems, as the client prices it, when the
        /// champion brought in has a slot swapped within ChampionSlotFreeTime (none: free).
        /// </summary>
        private IMessage SelectChampion(Session session, SelectChampion message)
        {
            var profile = Me(session).Profile;
            if (!profile.Champions.Any(c => c.BaseId == message.NewChampionId)) return SelectChampionFail.ChampionNotFound;
            var current = profile.ChampionSlots.FirstOrDefault(s => s.IsCurrent);
            var own = profile.ChampionSlots.FirstOrDefault(s => s.ChampionId == message.NewChampionId);
            var slot = own ?? profile.ChampionSlots.FirstOrDefault(s => s.ChampionId == message.OldChampionId);
            if (slot == null) return SelectChampionFail.ChampionSlotNotFound;
            var price = message.OldChampionId != null && own != null && DateTime.UtcNow - own.FreeSwapTimeStamp < Design.GameSettings.ChampionSlotFreeTime ? Design.GameSettings.ChampionChangePrice : 0;
            if (profile.Gems < price) return SelectChampionFail.NotEnoughMoney;
            profile.Gems -= price;
            if (slot.ChampionId != null && slot.ChampionId != message.NewChampionId)
                slot.FreeSwapTimeStamp = DateTime.UtcNow;
            slot.ChampionId = message.NewChampionId;
            if (slot.Deck == null && current != null && current.Deck != null)
                slot.Deck = new UserChampionSlot.ChampionDeck { Units = current.Deck.Units.ToList(), Spells = current.Deck.Spells.ToList() };
            foreach (var each in profile.ChampionSlots)
                each.IsCurrent = each == slot;
            return new SelectChampionSuccess();
        }

        private IMessage BuyChampionSlot(Session session, BuyChampionSlot message)
        {
            var profile = Me(session).Profile;
            var costs = Design.ChampionSlotCostList ?? new List<int>();
            if (profile.BoughtChampionSlots >= costs.Count) return BuyChampionSlotFail.NoSlotsToBuy;
            if (profile.Gems < costs[profile.BoughtChampionSlots]) return BuyChampionSlotFail.NotEnoughGems;
            profile.Gems -= costs[profile.BoughtChampionSlots];
            profile.BoughtChampionSlots++;
            var slot = new UserChampionSlot { ChampionId = null, IsCurrent = false, Deck = new UserChampionSlot.ChampionDeck { Units = new List<ObjectId>(), Spells = new List<ObjectId>() } };
            profile.ChampionSlots.Add(slot);
            return new BuyChampionSlotSuccess { Slot = slot };
        }

        // ---- cards ----

        private Evolve EvolveOf(UserUnit unit, int order)
        {
            return Design.Units[unit.BaseId].Evolves.FirstOrDefault(e => e.Order == order);
        }

        /// <summary>The next level costs BaseCost + CostPerLevel * level coins and CostPerLevel * level dust of the unit's rarity.</summary>
        private void UpgradeCost(UserUnit unit, out int coins, out int dust)
        {
            var rarity = State.RarityOf(EvolveOf(unit, unit.Evolve).Rarity);
            coins = rarity.BaseCost + rarity.CostPerLevel * unit.Level;
            dust = rarity.CostPerLevel * unit.Level;
        }

        private bool AtMaxLevel(UserUnit unit)
        {
            return unit.Level >= State.RarityOf(EvolveOf(unit, unit.Evolve).Rarity).MaxLvl;
        }

        private bool HasArtifacts(Character character, List<EvolveArtifact> needed)
        {
            int had;
            return (needed ?? new List<EvolveArtifact>()).All(a => character.Profile.Artifacts != null && character.Profile.Artifacts.TryGetValue(a.ArtifactId, out had) && had >= a.Amount);
        }

        private void TakeArtifacts(Character character, List<EvolveArtifact> needed)
        {
            foreach (var artifact in needed ?? new List<EvolveArtifact>())
                character.Profile.Artifacts[artifact.ArtifactId] -= artifact.Amount;
        }

        private IMessage GetUnitUpgradeInfo(Session session, GetUnitUpgradeInfo message)
        {
            var character = Me(session);
            var unit = character.Profile.Units.FirstOrDefault(u => u.Id == message.UnitId);
            if (unit == null) return GetUnitUpgradeInfoFail.UnitNotFound;
            var preview = new UserUnit { Id = unit.Id, BaseId = unit.BaseId, Evolve = unit.Evolve, Level = unit.Level };
            if (message.NextEvolution)
            {
                var next = EvolveOf(unit, unit.Evolve + 1);
                if (next == null) return GetUnitUpgradeInfoFail.MaxEvolutionGained;
                preview.Evolve++;
                preview.Level = 1;
                State.SetStats(preview);
                return new GetUnitUpgradeInfoSuccess { Coins = State.EvolveCost(next.Rarity), Gems = 0, Dust = 0, Unit = preview };
            }
            if (AtMaxLevel(unit)) return GetUnitUpgradeInfoFail.MaxLevelGained;
            int coins, dust;
            UpgradeCost(unit, out coins, out dust);
            preview.Level++;
            State.SetStats(preview);
            return new GetUnitUpgradeInfoSuccess { Coins = coins, Dust = dust, Gems = (dust + State.Data.DustPerGem - 1) / State.Data.DustPerGem, Unit = preview };
        }

        private IMessage UpgradeUnit(Session session, UpgradeUnit message)
        {
            var profile = Me(session).Profile;
            var unit = profile.Units.FirstOrDefault(u => u.Id == message.UnitId);
            if (unit == null) return UpgradeUnitFail.UnitNotFound;
            if (AtMaxLevel(unit)) return UpgradeUnitFail.MaxLevelGained;
            int coins, dust;
            UpgradeCost(unit, out coins, out dust);
            if (profile.Coins < coins) return UpgradeUnitFail.NotEnoughCoins;
            if (profile.Dust < dust) return UpgradeUnitFail.NotEnoughDust;
            profile.Coins -= coins;
            profile.Dust -= dust;
            unit.Level++;
            State.SetStats(unit);
            return new UpgradeUnitSuccess { Unit = unit };
        }

        private IMessage EvolveUnit(Session session, EvolveUnit message)
        {
            var character = Me(session);
            var profile = character.Profile;
            var unit = profile.Units.FirstOrDefault(u => u.Id == message.UnitId);
            if (unit == null) return EvolveUnitFail.UnitNotFound;
            var next = EvolveOf(unit, unit.Evolve + 1);
            if (next == null) return EvolveUnitFail.MaxEvolutionGained;
            if (!AtMaxLevel(unit)) return EvolveUnitFail.MaxLevelNotGained;
            var coins = State.EvolveCost(next.Rarity);
            if (profile.Coins < coins) return EvolveUnitFail.NotEnoughCoins;
            // The materials of an evolve are listed on the evolve the unit leaves, as the client reads them.
            var materials = EvolveOf(unit, unit.Evolve).Artifacts;
            if (!HasArtifacts(character, materials)) return EvolveUnitFail.NotEnoughArtifacts;
            profile.Coins -= coins;
            TakeArtifacts(character, materials);
            unit.Evolve++;
            unit.Level = 1;
            State.SetStats(unit);
            PushWallet(session);
            return new EvolveUnitSuccess { Unit = unit };
        }

        /// <summary>The tutorial evolves the unit named in TutorialSettings.EvolveUnit for free; a player who lacks it is given it so.</summary>
        private IMessage EvolveTutorialUnit(Session session, EvolveTutorialUnit message)
        {
            var wanted = Design.TutorialSettings.EvolveUnit;
            var unit = Me(session).Profile.Units.FirstOrDefault(u => wanted != null && u.BaseId == wanted.BaseId && EvolveOf(u, u.Evolve + 1) != null);
            if (unit == null && wanted != null) return new EvolveTutorialUnitSuccess { Unit = State.AddUnit(Me(session), wanted.BaseId, wanted.Evolve, wanted.Level) };
            if (unit == null) return new EvolveTutorialUnitFail { Reason = EvolveTutorialUnitFail.FailedReason.UnitNotFound };
            unit.Evolve++;
            unit.Level = 1;
            State.SetStats(unit);
            return new EvolveTutorialUnitSuccess { Unit = new UnitAddedResult { Unit = unit } };
        }

        private SpellEvolve NextEvolveOf(UserSpell spell)
        {
            return Design.Spells.First(s => s.Id == spell.BaseId).Evolves.FirstOrDefault(e => e.Order == spell.Evolve + 1);
        }

        private IMessage GetSpellEvolutionCost(Session session, GetSpellEvolutionCost message)
        {
            var spell = Me(session).Profile.Spells.FirstOrDefault(s => s.Id == message.SpellId);
            if (spell == null) return GetSpellEvolutionCostFail.SpellNotFound;
            var next = NextEvolveOf(spell);
            if (next == null) return GetSpellEvolutionCostFail.MaxEvolutionGained;
            return new GetSpellEvolutionCostSuccess { Coins = State.EvolveCost(next.Rarity) };
        }

        private IMessage EvolveSpell(Session session, EvolveSpell message)
        {
            var character = Me(session);
            var profile = character.Profile;
            var spell = profile.Spells.FirstOrDefault(s => s.Id == message.SpellId);
            if (spell == null) return EvolveSpellFail.SpellNotFound;
            var next = NextEvolveOf(spell);
            if (next == null) return EvolveSpellFail.MaxEvolutionGained;
            // The level and materials are those of the evolve the spell leaves, as the client reads them.
            var current = Design.Spells.First(s => s.Id == spell.BaseId).Evolves.First(e => e.Order == spell.Evolve);
            if (profile.Level.CurrentLevel < current.MinHeroLevel) return EvolveSpellFail.InsufficientLevel;
            var coins = State.EvolveCost(next.Rarity);
            if (profile.Coins < coins) return EvolveSpellFail.NotEnoughCoins;
            if (!HasArtifacts(character, current.Artifacts)) return EvolveSpellFail.NotEnoughArtifacts;
            profile.Coins -= coins;
            TakeArtifacts(character, current.Artifacts);
            spell.Evolve++;
            return new EvolveSpellSuccess { Spell = spell };
        }

        // ---- obelisks and chests ----

        /// <summary>Draws, for the obelisk's price, one of its cards the character does not own yet.</summary>
        private IMessage DrawObelisk(Session session, DrawObelisk message)
        {
            var character = Me(session);
            var profile = character.Profile;
            if (message.PromoObeliskId != ObjectId.Empty) return DrawObeliskFail.PromoObeliskNotFound;
            var obelisk = State.Data.Obelisks.FirstOrDefault(o => o.Id == message.ObeliskId);
            if (obelisk == null) return DrawObeliskFail.ObeliskNotFound;
            var units = (obelisk.Units ?? new List<UserUnit>()).Where(u => !profile.Units.Any(x => x.BaseId == u.BaseId && x.Evolve >= u.Evolve)).ToList();
            var spells = (obelisk.Spells ?? new List<UserSpell>()).Where(u => !profile.Spells.Any(x => x.BaseId == u.BaseId && x.Evolve >= u.Evolve)).ToList();
            if (units.Count + spells.Count == 0) return DrawObeliskFail.AllItemsGot;
            if (obelisk.Currency == Currency.Coins && profile.Coins < obelisk.Price) return DrawObeliskFail.NotEnoughCoins;
            if (obelisk.Currency == Currency.Gems && profile.Gems < obelisk.Price) return DrawObeliskFail.NotEnoughGems;
            if (obelisk.Currency == Currency.Coins) profile.Coins -= obelisk.Price; else profile.Gems -= obelisk.Price;
            var pick = State.Random.Next(units.Count + spells.Count);
            return pick < units.Count
                ? new DrawObeliskSuccess { Unit = State.AddUnit(character, units[pick].BaseId, units[pick].Evolve, Math.Max(1, units[pick].Level)) }
                : new DrawObeliskSuccess { Spell = State.AddSpell(character, spells[pick - units.Count].BaseId, spells[pick - units.Count].Evolve) };
        }

        /// <summary>Pays the DailyRewards item of the character's current day for its level; with moveOn the next day follows.</summary>
        private DailyRewardItem PayDailyReward(Character character, bool moveOn)
        {
            var profile = character.Profile;
            var daily = Design.DailyRewards.FirstOrDefault(d => profile.Level.CurrentLevel >= d.FromLevel && profile.Level.CurrentLevel <= d.ToLevel) ?? Design.DailyRewards.Last();
            var item = daily.RewardItems.FirstOrDefault(i => i.Day == character.DailyReward.CurrentDay) ?? daily.RewardItems.First();
            profile.Coins += item.Coins;
            profile.Gems += item.Gems;
            profile.Dust += item.Dust;
            if (moveOn)
                character.DailyReward.CurrentDay = character.DailyReward.CurrentDay % daily.RewardItems.Count + 1;
            return item;
        }

        /// <summary>The chest pays the DailyRewards item of the current day for the character's level; the next chest opens ChestTimeToOpen later.</summary>
        private IMessage CollectChestReward(Session session, CollectChestReward message)
        {
            var character = Me(session);
            var chest = character.DailyChest;
            if (chest == null || chest.Id != message.ChestId) return CollectChestRewardFail.ThereIsNoChest;
            if (chest.TimeToOpen > DateTime.UtcNow - character.ChestTime) return CollectChestRewardFail.ChestIsNotOpened;
            var item = PayDailyReward(character, false);
            character.DailyChest = new UserChest { Id = chest.Id + 1, TimeToOpen = State.Data.ChestTimeToOpen, Identifier = "1" };
            character.ChestTime = DateTime.UtcNow;
            return new CollectChestRewardSuccess { Coins = item.Coins, Gems = item.Gems, Dust = item.Dust, Chest = character.DailyChest };
        }

        // ---- store and mail ----

        private IMessage BuyItem(Session session, BuyItem message)
        {
            var character = Me(session);
            var profile = character.Profile;
            var pack = Design.MarketPacks.OfType<CommonPack>().FirstOrDefault(p => p.Id == message.PackageId);
            if (pack == null) return BuyItemFail.PackageNotFound;
            if (!(pack.Price is GemsPrice) && !(pack.Price is CoinsPrice)) return BuyItemFail.InvalidPrice;
            if ((pack.Price is GemsPrice ? profile.Gems : profile.Coins) < pack.Price.Amount) return BuyItemFail.NotEnoughMoney;
            if (pack.Price is GemsPrice) profile.Gems -= pack.Price.Amount; else profile.Coins -= pack.Price.Amount;
            var reward = State.Give(character, pack.Items);
            PushWallet(session);
            return new BuyItemSuccess { Reward = reward };
        }

        /// <summary>The store (its stand-in) confirms a receipt once, and only one it issued for a paid purchase; the pack's
        /// contents for that product (a personal pack's: its segment's) are given, and the client adds them itself.</summary>
        private IMessage CompletePurchase(Session session, CompletePurchase message)
        {
            var pack = Design.MarketPacks.FirstOrDefault(p => p.Id == message.PackageId);
            if (pack == null) return CompletePurchaseFail.PackageNotFound;
            var product = TestStore.Redeem(message.Receipt);
            if (product == null) return CompletePurchaseFail.ValidationFailed;
            var offers = pack is CommonPack ? new[] { new { ((CommonPack)pack).Price, ((CommonPack)pack).Items } }
                : ((PersonalPack)pack).Segments.Select(x => new { x.Price, x.Items }).ToArray();
            var items = offers.Where(x => (x.Price as DollarsPrice)?.ProductId == product).Select(x => x.Items).FirstOrDefault();
            if (items == null) return CompletePurchaseFail.ProductMismatch;
            return new CompletePurchaseSuccess { Reward = State.Give(Me(session), items) };
        }

        private IMessage TakeReward(Session session, TakeReward message)
        {
            var character = Me(session);
            var ids = message.RewardIds ?? new List<ObjectId>();
            var rewards = character.Rewards.Where(r => ids.Contains(r.RewardId)).ToList();
            if (rewards.Count == 0) return TakeRewardFail.NotFound;
            character.Rewards.RemoveAll(rewards.Contains);
            return new TakeRewardSuccess { Reward = State.Give(character, rewards.SelectMany(r => r.Items ?? new List<GameItem>())) };
        }

        private IMessage SendGift(Session session, SendGift message)
        {
            var character = Me(session);
            if (message.Recipients == null || message.Recipients.Count == 0) return SendGiftFail.NoRecipients;
            foreach (var recipient in message.Recipients)
            {
                character.TodaysGiftRecipients.Add(recipient);
                var target = State.FindCharacter(recipient);
                if (target == null) continue;
                target.Gifts.Add(new GiftItem { Id = ObjectId.NewObjectId(), SenderId = character.Id });
                Push(target, new UserNotificationResponse { Type = UserNotificationResponse.NotificationType.GiftReceived });
            }
            return new SendGiftSuccess();
        }

        private IMessage AcceptGift(Session session, AcceptGift message)
        {
            var character = Me(session);
            var gift = State.Data.Gift;
            if (gift == null) return AcceptGiftFail.GiftSettingsNotFound;
            var ids = message.GiftIds ?? new List<ObjectId>();
            var rewards = new List<GiftReward>();
            foreach (var item in character.Gifts.Where(g => ids.Contains(g.Id)).ToList())
            {
                character.Gifts.Remove(item);
                character.Profile.Coins += gift.Coins;
                character.Profile.Dust += gift.Dust;
                character.Profile.Energy += gift.Energy;
                rewards.Add(new GiftReward { Id = item.Id, Coins = gift.Coins, Dust = gift.Dust, Energy = gift.Energy });
            }
            return new AcceptGiftSuccess { Rewards = rewards };
        }

        // ---- world boss ----

        /// <summary>The boss's time is up (the test says when): each character who hit it finds the defeat reward of his total
        /// damage in the mail, told by WorldBossDefeated, and the next boss spawns at once, told by BossSpawnedResponse.</summary>
        public void SpawnBoss()
        {
            List<KeyValuePair<Session, IMessage>> pushes;
            lock (State)
            {
                _pushes = new List<KeyValuePair<Session, IMessage>>();
                var hit = State.Characters.Values.Where(c => c.Profile.Boss.BossId == State.ActiveBoss.Id && c.Profile.Boss.TotalDamage > 0)
                    .OrderByDescending(c => c.Profile.Boss.TotalDamage).ToList();
                foreach (var character in hit)
                {
                    var total = character.Profile.Boss.TotalDamage;
                    var reward = Design.BossSettings.DefeatRewards.Where(r => total >= r.MinTotalDamage).OrderByDescending(r => r.MinTotalDamage).FirstOrDefault();
                    if (reward == null) continue;
                    character.Rewards.Add(new WorldBossRewardInfo { RewardId = ObjectId.NewObjectId(), Items = reward.Reward, LeagueId = reward.Id, Rank = hit.IndexOf(character) + 1, TotalDamage = total });
                    Push(character, UserNotificationResponse.WorldBossDefeated);
                }
                State.ActiveBoss.Id = ObjectId.NewObjectId();
                State.ActiveBoss.SpawnTime = DateTime.UtcNow;
                State.ActiveBoss.DeathTime = DateTime.UtcNow + Design.BossSettings.Lifetime;
                foreach (var character in State.Characters.Values)
                    Push(character, new BossSpawnedResponse { Info = State.ActiveBoss });
                pushes = _pushes;
            }
            foreach (var push in pushes)
                push.Key.Send(push.Value, 0);
        }

        /// <summary>Damage by the design model's boss formulas (champion by the character's level, a unit by its rarity
        /// and level, a spell by its rarity); the reward is a coin per point of damage.</summary>
        private IMessage AttackBoss(Session session, AttackBoss message)
        {
            var character = Me(session);
            var profile = character.Profile;
            var boss = profile.Boss;
            var settings = Design.BossSettings;
            var units = message.Units ?? new List<ObjectId>();
            var spells = message.Spells ?? new List<ObjectId>();
            if (DateTime.UtcNow > State.ActiveBoss.DeathTime) return AttackBossFail.NoActiveBoss;
            if (units.Count + spells.Count == 0) return AttackBossFail.MissedTroops;
            if (!profile.Champions.Any(c => c.BaseId == message.ChampionId)) return AttackBossFail.ChampionNotFound;
            boss.UsedChampions = boss.UsedChampions ?? new List<int>();
            boss.UsedUnits = boss.UsedUnits ?? new List<ObjectId>();
            boss.UsedSpells = boss.UsedSpells ?? new List<ObjectId>();
            // The army is free again after the day's refresh time that follows the last attack, and for a new boss.
            var refresh = boss.AttackTimestamp.AddDays(boss.AttackTimestamp.TimeOfDay <= settings.TroopsRefreshDayOffset ? 0 : 1).Date + settings.TroopsRefreshDayOffset;
            if (boss.BossId != State.ActiveBoss.Id || DateTime.UtcNow > refresh)
            {
                boss.UsedChampions.Clear();
                boss.UsedUnits.Clear();
                boss.UsedSpells.Clear();
            }
            if (boss.BossId != State.ActiveBoss.Id)
                boss.TotalDamage = boss.MaxDamage = 0;
            if (boss.UsedChampions.Contains(message.ChampionId)) return AttackBossFail.ChampionUsed;
            if (units.Any(id => !profile.Units.Any(u => u.Id == id))) return AttackBossFail.UnitNotFound;
            if (units.Any(boss.UsedUnits.Contains)) return AttackBossFail.UnitUsed;
            if (spells.Any(id => !profile.Spells.Any(x => x.Id == id))) return AttackBossFail.SpellNotFound;
            if (spells.Any(boss.UsedSpells.Contains)) return AttackBossFail.SpellUsed;

            var reply = new AttackBossSuccess
            {
                ChampionDamage = settings.GetChampionDamage(profile.Level.CurrentLevel),
                UnitsDamage = units.Select(id => profile.Units.First(u => u.Id == id)).Select(u =>
                    new AttackBossSuccess.UnitDamage { UnitId = u.Id, Damage = settings.GetUnitDamage(EvolveOf(u, u.Evolve).Rarity, u.Level) }).ToList(),
                SpellsDamage = spells.Select(id => profile.Spells.First(x => x.Id == id)).Select(x =>
                {
                    var evolve = Design.Spells.First(s => s.Id == x.BaseId).Evolves.First(e => e.Order == x.Evolve);
                    return new AttackBossSuccess.SpellDamage { SpellId = x.Id, Damage = settings.GetSpellDamage(evolve.Rarity) };
                }).ToList()
            };
            var total = reply.ChampionDamage + reply.UnitsDamage.Sum(d => d.Damage) + reply.SpellsDamage.Sum(d => d.Damage);
            boss.BossId = State.ActiveBoss.Id;
            boss.TotalDamage += total;
            boss.MaxDamage = Math.Max(boss.MaxDamage, total);
            boss.AttackTimestamp = DateTime.UtcNow;
            boss.UsedChampions.Add(message.ChampionId);
            boss.UsedUnits.AddRange(units);
            boss.UsedSpells.AddRange(spells);
            reply.Reward = State.Give(character, new GameItem[] { new CoinsGameItem { Amount = total } });
            return reply;
        }
    }
}
