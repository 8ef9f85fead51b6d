// Stand-in for the game's servers (not rebuilt): answers plainly from memory.
// The in-memory state: accounts and characters with their profiles, clans, and what each character sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Motor.Model;
using Motor.Model.Extensions;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>What only the server knows (server_data.json).</summary>
    public class ServerData
    {
        public UserProfile StartProfile { get; set; }
        public List<Obelisk> Obelisks { get; set; }
        public Dictionary<string, List<GameItem>> PromoCodes { get; set; }
        public GiftReward Gift { get; set; }
        public int DustPerGem { get; set; }
        public int GemsPerEnergy { get; set; }
        public GetFbConnectRewardInfoSuccess FbConnectReward { get; set; }
        public int PvpWinScore { get; set; }
        public PvpChestRewardInfo PvpChest { get; set; }
        /// <summary>How long the map's chest takes to open after the one before was claimed.</summary>
        public TimeSpan ChestTimeToOpen { get; set; }
        public PvpBotProfile Bot { get; set; }
        /// <summary>Seconds a searcher waits for another player before it gets the bot (none: a timeout).</summary>
        public int PvpBotWait { get; set; }
        /// <summary>Seconds of a PvP turn; when they are over the server passes the turn.</summary>
        public int PvpTurnTime { get; set; }
        /// <summary>Sent in LoginSuccess: the client sends its log to Graylog (the GELF port) while it is on.</summary>
        public bool DebugLogging { get; set; }
    }

    public class Character
    {
        public ObjectId Id;
        public ObjectId AccountId;
        public ObjectId PrivateKey;
        public ObjectId Ticket;
        /// <summary>The Facebook id the account is linked to.</summary>
        public string SocialId;
        /// <summary>The Google Play (or Game Center) player id the account is linked to.</summary>
        public string NativeId;
        public UserProfile Profile;
        public DateTime EnergyTime = DateTime.UtcNow;
        public readonly Dictionary<ObjectId, int> Attempts = new Dictionary<ObjectId, int>();
        public readonly List<GiftItem> Gifts = new List<GiftItem>();
        public readonly List<RewardInfo> Rewards = new List<RewardInfo>();
        public readonly List<IngameMessageInfo> Messages = new List<IngameMessageInfo>();
        public readonly List<EnergyRequest> EnergyRequesters = new List<EnergyRequest>();
        public readonly List<EnergyRequest> EnergyResponders = new List<EnergyRequest>();
        public readonly List<ObjectId> TodaysGiftRecipients = new List<ObjectId>();
        public readonly HashSet<string> UsedPromoCodes = new HashSet<string>();
        public readonly List<Feedback> Feedbacks = new List<Feedback>();
        public readonly List<ClanRequestSent> ClanRequests = new List<ClanRequestSent>();
        public UserDailyReward DailyReward = new UserDailyReward { CurrentDay = 1 };
        public UserChest DailyChest;
        public DateTime DailyChestDate;
        /// <summary>When the chest now held was given; it opens TimeToOpen later.</summary>
        public DateTime ChestTime;
        /// <summary>0 none, 1 searching, 2 in a battle, 3 ready.</summary>
        public int PvpState;
        public bool InClanChat;
        public readonly List<int> ClanBossChampions = new List<int>();
        /// <summary>Names of the messages this character sent, in order.</summary>
        public readonly List<string> Received = new List<string>();

        public bool Saw(string messageName)
        {
            lock (Received)
                return Received.Contains(messageName);
        }
    }

    public class Clan
    {
        public ObjectId Id;
        public int Tag;
        public string Title;
        public string Description;
        public ClanLogoInfo Logo;
        public ClanEntry EntryType;
        public int MinEntryLevel;
        public readonly Dictionary<ObjectId, ClanRights> Members = new Dictionary<ObjectId, ClanRights>();
        public readonly List<ClanRequestReceived> Requests = new List<ClanRequestReceived>();
        public readonly List<ArtifactRequestInfo> ArtifactRequests = new List<ArtifactRequestInfo>();
        public readonly Dictionary<ObjectId, HashSet<ObjectId>> ArtifactVoters = new Dictionary<ObjectId, HashSet<ObjectId>>();
        public readonly List<ChatMessage> Chat = new List<ChatMessage>();
        public readonly List<ActiveClanBossInfo> ActiveBosses = new List<ActiveClanBossInfo>();
        public readonly List<KilledClanBossInfo> KilledBosses = new List<KilledClanBossInfo>();
        /// <summary>Damage each member gave the bosses now open.</summary>
        public readonly Dictionary<ObjectId, int> BossDamage = new Dictionary<ObjectId, int>();
    }

    public class GameState
    {
        public readonly DesignModel Design;
        public readonly ServerData Data;
        public readonly string DesignJson;
        public readonly Dictionary<ObjectId, Character> Characters = new Dictionary<ObjectId, Character>();
        public readonly Dictionary<ObjectId, Clan> Clans = new Dictionary<ObjectId, Clan>();
        public readonly ActiveBossInfo ActiveBoss;
        /// <summary>Every message received, with the sender's character id (Empty before Login).</summary>
        public readonly List<KeyValuePair<ObjectId, string>> Log = new List<KeyValuePair<ObjectId, string>>();
        public readonly Random Random = new Random();

        private static readonly JsonSerializerSettings TypedJson = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };

        public GameState(string dataDirectory)
        {
            DesignJson = File.ReadAllText(Path.Combine(dataDirectory, "design_model.json"));
            Design = JsonConvert.DeserializeObject<DesignModel>(DesignJson, TypedJson);
            Data = JsonConvert.DeserializeObject<ServerData>(File.ReadAllText(Path.Combine(dataDirectory, "server_data.json")), TypedJson);
            ActiveBoss = new ActiveBossInfo { Id = ObjectId.NewObjectId(), SpawnTime = DateTime.UtcNow, DeathTime = DateTime.UtcNow + Design.BossSettings.Lifetime };
        }

        public Character FindCharacter(ObjectId id)
        {
            lock (this)
            {
                Character character;
                return Characters.TryGetValue(id, out character) ? character : null;
            }
        }

        public Character FindAccount(ObjectId accountId)
        {
            lock (this)
                return Characters.Values.FirstOrDefault(c => c.AccountId == accountId);
        }

        public Character CreateCharacter(ObjectId accountId, ObjectId privateKey)
        {
            var character = new Character
            {
                Id = ObjectId.NewObjectId(),
                AccountId = accountId == ObjectId.Empty ? ObjectId.NewObjectId() : accountId,
                PrivateKey = privateKey == ObjectId.Empty ? ObjectId.NewObjectId() : privateKey,
                Profile = JsonConvert.DeserializeObject<UserProfile>(JsonConvert.SerializeObject(Data.StartProfile, TypedJson), TypedJson)
            };
            var profile = character.Profile;
            profile.Level = LevelInfoFor(1);
            profile.Boss.BossId = ActiveBoss.Id;
            foreach (var unit in profile.Units)
            {
                unit.Id = ObjectId.NewObjectId();
                SetStats(unit);
            }
            foreach (var spell in profile.Spells)
                spell.Id = ObjectId.NewObjectId();
            foreach (var slot in profile.ChampionSlots)
                slot.Deck = slot.ChampionId == null ? new UserChampionSlot.ChampionDeck { Units = new List<ObjectId>(), Spells = new List<ObjectId>() } : new UserChampionSlot.ChampionDeck
                {
                    Units = profile.Units.Take(profile.UnitsDeckSize).Select(u => u.Id).ToList(),
                    Spells = profile.Spells.Take(profile.SpellsDeckSize).Select(s => s.Id).ToList()
                };
            profile.CompletedMissions = profile.CompletedMissions ?? new List<CompletedMission>();
            // A new player is offered the first personal pack of the design model, from now on.
            var offer = Design.MarketPacks.OfType<PersonalPack>().FirstOrDefault();
            profile.ActiveOffers = offer == null ? new List<ActiveOffer>() : new List<ActiveOffer> { new ActiveOffer { Timestamp = DateTime.UtcNow, PackageId = offer.Id, SegmentId = offer.Segments[0].Id } };
            lock (this)
                Characters.Add(character.Id, character);
            return character;
        }

        public LevelInfo LevelInfoFor(int level)
        {
            var levelups = Design.UserProgressSettings.Levelups;
            var current = levelups.First(l => l.Level == level);
            var next = levelups.FirstOrDefault(l => l.Level == level + 1) ?? current;
            return new LevelInfo { CurrentLevel = level, CurrentLevelXp = current.Xp, NextLevelXp = next.Xp };
        }

        public void SetStats(BaseGameUnit unit)
        {
            var stats = Design.Units[unit.BaseId].GetStatsForLevel(unit.Evolve, unit.Level, Design.BaseWeightsSettings, Design.FactorsSettings);
            unit.Atk = stats.Atk;
            unit.Hp = stats.Hp;
            unit.Rvv = stats.Rvv;
        }

        public Rarity RarityOf(int number)
        {
            return Design.BaseWeightsSettings.Rarities.FirstOrDefault(r => r.Number == number) ?? Design.BaseWeightsSettings.Rarities.Last();
        }

        public int EvolveCost(int rarity)
        {
            var cost = Design.EvolveCosts.FirstOrDefault(c => c.Rarity == rarity);
            return cost == null ? 0 : cost.Cost;
        }

        /// <summary>Adds energy for the time passed, one per EnergyRechargeTime seconds, up to MaxEnergy.</summary>
        public void RefillEnergy(Character character)
        {
            var profile = character.Profile;
            var recharge = Math.Max(1, Design.GameSettings.EnergyRechargeTime);
            var elapsed = (DateTime.UtcNow - character.EnergyTime).TotalSeconds;
            if (profile.Energy >= profile.MaxEnergy)
            {
                character.EnergyTime = DateTime.UtcNow;
                elapsed = 0;
            }
            var gained = (int)(elapsed / recharge);
            if (gained > 0)
            {
                profile.Energy = Math.Min(profile.MaxEnergy, profile.Energy + gained);
                character.EnergyTime = character.EnergyTime.AddSeconds(gained * recharge);
            }
            profile.OneEnergyRechargeElapsedTime = profile.Energy >= profile.MaxEnergy ? 0 : (DateTime.UtcNow - character.EnergyTime).TotalSeconds;
        }

        /// <summary>Gives the items to the character and returns what was given as a UserReward.</summary>
        public UserReward Give(Character character, IEnumerable<GameItem> items, UserReward reward = null)
        {
            reward = reward ?? new UserReward();
            foreach (var item in items ?? Enumerable.Empty<GameItem>())
            {
                if (item is CoinsGameItem) reward.Coins = (reward.Coins ?? 0) + Add(character.Profile, "Coins", ((ResourceGameItem)item).Amount);
                else if (item is GemsGameItem) reward.Gems = (reward.Gems ?? 0) + Add(character.Profile, "Gems", ((ResourceGameItem)item).Amount);
                else if (item is DustGameItem) reward.Dust = (reward.Dust ?? 0) + Add(character.Profile, "Dust", ((ResourceGameItem)item).Amount);
                else if (item is EnergyGameItem) reward.Energy = (reward.Energy ?? 0) + Add(character.Profile, "Energy", ((ResourceGameItem)item).Amount);
                else if (item is UnitGameItem)
                {
                    var unit = (UnitGameItem)item;
                    (reward.Units = reward.Units ?? new List<UnitAddedResult>()).Add(AddUnit(character, unit.Id, Math.Max(1, unit.Evolve), Math.Max(1, unit.Level)));
                }
                else if (item is SpellGameItem)
                {
                    var spell = (SpellGameItem)item;
                    (reward.Spells = reward.Spells ?? new List<SpellAddedResult>()).Add(AddSpell(character, spell.Id, Math.Max(1, spell.Evolve)));
                }
                else if (item is ArtifactGameItem)
                {
                    var artifact = (ArtifactGameItem)item;
                    (reward.Artifacts = reward.Artifacts ?? new List<ArtifactAddedResult>()).Add(AddArtifact(character, artifact.Id, artifact.Amount));
                }
                else if (item is ChampionGameItem)
                    (reward.Champions = reward.Champions ?? new List<ChampionAddedResult>()).Add(AddChampion(character, ((CardGameItem)item).Id));
            }
            return reward;
        }

        private static int Add(UserProfile profile, string currency, int amount)
        {
            switch (currency)
            {
                case "Coins": profile.Coins += amount; break;
                case "Gems": profile.Gems += amount; break;
                case "Dust": profile.Dust += amount; break;
                default: profile.Energy += amount; break;
            }
            return amount;
        }

        public UnitAddedResult AddUnit(Character character, int baseId, int evolve, int level)
        {
            var unit = new UserUnit { Id = ObjectId.NewObjectId(), BaseId = baseId, Evolve = evolve, Level = level };
            SetStats(unit);
            character.Profile.Units = character.Profile.Units ?? new List<UserUnit>();
            character.Profile.Units.Add(unit);
            return new UnitAddedResult { Unit = unit };
        }

        public SpellAddedResult AddSpell(Character character, int baseId, int evolve)
        {
            var spell = new UserSpell { Id = ObjectId.NewObjectId(), BaseId = baseId, Evolve = evolve };
            character.Profile.Spells = character.Profile.Spells ?? new List<UserSpell>();
            character.Profile.Spells.Add(spell);
            return new SpellAddedResult { Spell = spell };
        }

        public ArtifactAddedResult AddArtifact(Character character, int id, int amount)
        {
            var artifacts = character.Profile.Artifacts = character.Profile.Artifacts ?? new Dictionary<int, int>();
            int had;
            artifacts.TryGetValue(id, out had);
            artifacts[id] = had + amount;
            return new ArtifactAddedResult { Id = id, Amount = amount };
        }

        /// <summary>A champion already owned is paid out as 100 dust instead.</summary>
        public ChampionAddedResult AddChampion(Character character, int baseId)
        {
            var profile = character.Profile;
            if (profile.Champions.Any(c => c.BaseId == baseId))
            {
                profile.Dust += 100;
                return new ChampionAddedResult { Dust = 100 };
            }
            var champion = new UserChampion { BaseId = baseId, IsNew = true };
            profile.Champions.Add(champion);
            return new ChampionAddedResult { Champion = champion };
        }

        /// <summary>Adds xp, raising the level while the xp reaches the next level, with that level's automatic rewards.</summary>
        public List<LevelupRewardInfo> AddXp(Character character, int xp)
        {
            var profile = character.Profile;
            var levelups = new List<LevelupRewardInfo>();
            profile.Xp += xp;
            UserLevelup next;
            while ((next = Design.UserProgressSettings.Levelups.FirstOrDefault(l => l.Level == profile.Level.CurrentLevel + 1)) != null && profile.Xp >= next.Xp)
            {
                profile.Level = LevelInfoFor(next.Level);
                var info = new LevelupRewardInfo { Xp = profile.Xp, Level = profile.Level, DeckSlotsOpenInfo = profile.DeckSlotsOpenInfo };
                foreach (var auto in next.AutomaticLevelUps ?? new List<AutomaticLevelUp>())
                {
                    if (auto.RewardType == ChampionLevelUpAutomaticRewardType.Currency && auto.Currency == Currency.Coins) { profile.Coins += auto.Amount; info.Coins += auto.Amount; }
                    else if (auto.RewardType == ChampionLevelUpAutomaticRewardType.Currency) { profile.Gems += auto.Amount; info.Gems += auto.Amount; }
                    else if (auto.RewardType == ChampionLevelUpAutomaticRewardType.Energy) { profile.MaxEnergy += auto.Amount; info.EnergySlots += auto.Amount; }
                    else if (auto.RewardType == ChampionLevelUpAutomaticRewardType.UnitsDeckSize) { profile.UnitsDeckSize += auto.Amount; info.UnitsDeckSize = profile.UnitsDeckSize; }
                    else if (auto.RewardType == ChampionLevelUpAutomaticRewardType.SpellsDeckSize) { profile.SpellsDeckSize += auto.Amount; info.SpellsDeckSize = profile.SpellsDeckSize; }
                }
                profile.Energy = Math.Max(profile.Energy, profile.MaxEnergy);
                levelups.Add(info);
            }
            return levelups.Count == 0 ? null : levelups;
        }

        public PvpProfile PvpProfileOf(Character character, int championId)
        {
            var profile = character.Profile;
            var slot = profile.ChampionSlots.FirstOrDefault(s => s.ChampionId == championId);
            var deck = slot == null ? null : slot.Deck;
            return new PvpRealProfile
            {
                CharacterId = character.Id,
                Name = profile.Name,
                Level = profile.Level.CurrentLevel,
                Score = profile.Pvp.Score,
                ChampionId = championId,
                Stats = profile.Stats,
                Units = deck == null ? new List<UserUnit>() : profile.Units.Where(u => deck.Units.Contains(u.Id)).ToList(),
                Spells = deck == null ? new List<UserSpell>() : profile.Spells.Where(s => deck.Spells.Contains(s.Id)).ToList()
            };
        }

        public PvpBotProfile NewBot(Character against)
        {
            var bot = JsonConvert.DeserializeObject<PvpBotProfile>(JsonConvert.SerializeObject(Data.Bot, TypedJson), TypedJson);
            bot.CharacterId = ObjectId.NewObjectId();
            bot.Level = against.Profile.Level.CurrentLevel;
            bot.Score = against.Profile.Pvp.Score;
            foreach (var unit in bot.Units)
            {
                unit.Id = ObjectId.NewObjectId();
                SetStats(unit);
            }
            foreach (var spell in bot.Spells)
                spell.Id = ObjectId.NewObjectId();
            return bot;
        }

        /// <summary>The character's clan, or null.</summary>
        public Clan ClanOf(Character character)
        {
            Clan clan;
            var clanId = character.Profile.Clan == null ? ObjectId.Empty : character.Profile.Clan.ClanId;
            return Clans.TryGetValue(clanId, out clan) ? clan : null;
        }

        public string NameOf(ObjectId characterId)
        {
            var character = FindCharacter(characterId);
            return character == null ? string.Empty : character.Profile.Name;
        }
    }
}
